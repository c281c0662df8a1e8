using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Tiers;

namespace RALVALOR.Core.Persistence
{
    /// <summary>
    /// The run's part of the save game: its play time, stats, unlocked tiers and tutorial.
    /// </summary>
    [Serializable]
    public class RunData
    {
        public float playTimeInSeconds;
        public int agentsLost;
        public float resourcesProduced;
        public List<TierId> unlockedTiers = new();
        public int tutorialIndex;
        public int tutorialStepIndex;
    }
}
