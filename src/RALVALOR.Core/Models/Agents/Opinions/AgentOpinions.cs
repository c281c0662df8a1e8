using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Agents.Opinions
{
    /// <summary>
    /// What an agent thinks of the factions and of the other agents (by their ids), each from
    /// <see cref="OpinionsExtensions.MinOpinion"/> to <see cref="OpinionsExtensions.MaxOpinion"/>. An opinion exists
    /// once it was formed; changes are told with <see cref="OpinionsChanged"/>.
    /// </summary>
    public class AgentOpinions
    {
        private readonly Dictionary<FactionType, int> _factions = new();
        private readonly Dictionary<int, int> _agents = new();
        private readonly Subject<AgentOpinions> _changed = new();

        public IReadOnlyDictionary<FactionType, int> Factions => _factions;

        public IReadOnlyDictionary<int, int> Agents => _agents;

        /// <summary>
        /// The modifications of the opinions.
        /// </summary>
        public IModifications Modifications { get; } = new ModificationCollection();

        public IEnumerable<Modification> GetModifications(ModificationsContext context)
        {
            return Modifications.FindAllMatching(context);
        }

        public bool Exists(FactionType faction)
        {
            return _factions.ContainsKey(faction);
        }

        public int GetOpinion(FactionType faction)
        {
            return _factions.TryGetValue(faction, out int opinion) ? opinion : 0;
        }

        public int GetOpinion(int agentId)
        {
            return _agents.TryGetValue(agentId, out int opinion) ? opinion : 0;
        }

        public void ChangeOpinion(FactionType faction, int change)
        {
            _factions[faction] = Clamp(GetOpinion(faction) + change);
        }

        public void ChangeOpinion(int agentId, int change)
        {
            _agents[agentId] = Clamp(GetOpinion(agentId) + change);
        }

        public void Forget(int agentId)
        {
            _agents.Remove(agentId);
        }

        public void OpinionsChanged()
        {
            _changed.OnNext(this);
        }

        /// <summary>
        /// The opinions now, then after each change.
        /// </summary>
        public IObservable<AgentOpinions> OnOpinionsChangedAsObservable() => _changed.StartWith(this);

        private static int Clamp(int opinion)
        {
            return Math.Clamp(opinion, OpinionsExtensions.MinOpinion, OpinionsExtensions.MaxOpinion);
        }
    }
}
