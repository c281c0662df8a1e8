/*
 * Serializable definitions that hold only an achievement id, set in the Unity inspector; name and
 * description are looked up in the GameUI string table on each read. The asset keeps a list of
 * them, and Definitions returns a new list cast to the interface each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Achievements.Unlocking.Definitions
{
    public interface IAchievementDefinition
    {
        AchievementId Id { get; }
        string Name { get; }
        string Description { get; }
    }

    [Serializable]
    public class AchievementDefinition : IAchievementDefinition
    {
        [SerializeField] private AchievementId id;

        public AchievementId Id => id;

        public string Name => id.ToNameLocaKey().Localize();

        public string Description => id.ToDescriptionLocaKey().Localize();
    }

    /// <summary>
    /// The list of the game's achievements, as an asset.
    /// </summary>
    [CreateAssetMenu(fileName = "Achievements", menuName = "RALVALOR/Achievements")]
    public class ScriptableAchievementDefinitions : ScriptableObject
    {
        [SerializeField] private List<AchievementDefinition> definitions = new();

        public IList<IAchievementDefinition> Definitions => definitions.Cast<IAchievementDefinition>().ToList();
    }
}
