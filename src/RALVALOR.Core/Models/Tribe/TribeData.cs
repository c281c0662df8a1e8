using System;
using System.Collections.Generic;
using RALVALOR.Core.AgentBehaviour.StopAgentInteractions;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.InnerConflict;

namespace RALVALOR.Core.Models.Tribe
{
    /// <summary>
    /// The tribe as the save game holds it: its members, its values, factions, inner conflicts (in the order of
    /// their definitions) and the animals of the map (their positions as q, r pairs).
    /// </summary>
    [Serializable]
    public class TribeData
    {
        public int nextAgentId = 1;
        public List<AgentData> agents = new();
        public int tolerance;
        public int stability;
        public float growth;
        public float panic;
        public float riot;
        public int ticksSinceLastRiot;
        public StopInteractionsStatus stopInteractions;
        public int stopInteractionsTicksLeft;
        public List<FactionStatus> factions = new();
        public List<InnerConflictStatus> innerConflicts = new();
        public List<float> innerConflictProgress = new();
        public List<float> innerConflictTicksLeft = new();
        public List<int> animals = new();
    }
}
