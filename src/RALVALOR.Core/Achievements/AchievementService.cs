/*
 * Fronts the platform's achievement repository with a fixed list of definitions copied at
 * construction. Unlock asks the repository first and only unlocks ids that are not unlocked yet.
 * ClearAll clears the id of each listed definition, so ids missing from the list stay untouched.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Achievements.Unlocking.Definitions;

namespace RALVALOR.Core.Achievements
{
    public interface IAchievementRepository
    {
        bool IsUnlocked(AchievementId id);
        void Unlock(AchievementId id);
        void Clear(AchievementId id);
    }

    public interface IAchievementService
    {
        IReadOnlyList<IAchievementDefinition> Achievements { get; }
        void Unlock(AchievementId id);
        void ClearAll();
    }

    /// <summary>
    /// The game's achievements, unlocked on the distribution platform's repository.
    /// </summary>
    public class AchievementService : IAchievementService
    {
        private readonly IAchievementRepository _repository;

        public AchievementService(IAchievementRepository repository, IList<IAchievementDefinition> definitions)
        {
            _repository = repository;
            // ToList copies the list, so later changes to the caller's list don't alter
            // Achievements.
            Achievements = definitions.ToList();
        }

        public IReadOnlyList<IAchievementDefinition> Achievements { get; }

        public void Unlock(AchievementId id)
        {
            // Because of this check, repeated unlocks of the same id make no further repository
            // call.
            if (!_repository.IsUnlocked(id))
            {
                _repository.Unlock(id);
            }
        }

        public void ClearAll()
        {
            foreach (IAchievementDefinition definition in Achievements)
            {
                _repository.Clear(definition.Id);
            }
        }
    }
}
