using System.Collections.Generic;
using RALVALOR.Core.Achievements;
using RALVALOR.Core.Util.Logging;

namespace RALVALOR.Core.DistributionPlatform.None
{
    /// <summary>
    /// A build without a distribution platform: there is no store to show.
    /// </summary>
    public class NoneDistributionPlatformService : IDistributionPlatformService
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(NoneDistributionPlatformService));

        public void ActivateFullVersionOverlayToStore()
        {
            Logger.LogInfo("No distribution platform: there is no store overlay");
        }
    }

    /// <summary>
    /// Without a platform the unlocked achievements are kept for the session only.
    /// </summary>
    public class NoneAchievementRepository : IAchievementRepository
    {
        private readonly HashSet<AchievementId> _unlocked = new();

        public bool IsUnlocked(AchievementId id)
        {
            return _unlocked.Contains(id);
        }

        public void Unlock(AchievementId id)
        {
            _unlocked.Add(id);
        }

        public void Clear(AchievementId id)
        {
            _unlocked.Remove(id);
        }
    }
}
