using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Time;

namespace RALVALOR.Core.Persistence
{
    /// <summary>
    /// The state of a run as the save game holds it; each <see cref="IPersistentService"/> writes and reads its part.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public Tick tick;
        public float runPlayTimeInSeconds;
        public List<TierId> unlockedTiers = new();
        public int tutorialIndex;
        public int tutorialStepIndex;
        public BuildingsData buildings = new();
    }
}
