/*
 * Computes a faction's mean opinion among living agents in one quadrant. The agent service is read
 * anew on every access of the property, so the value is never cached.
 */
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Factions;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Philosophies
{
    /// <summary>
    /// The faction of a philosophy as seen in one quadrant: the average opinion of its members there.
    /// </summary>
    public class PhilosophyFaction : IPhilosophyFaction
    {
        private readonly QuadrantId _quadrantId;
        private readonly IAgentService _agentService;

        public PhilosophyFaction(IFaction faction, QuadrantId quadrantId, IAgentService agentService)
        {
            Faction = faction;
            _quadrantId = quadrantId;
            _agentService = agentService;
        }

        public IFaction Faction { get; }

        /// <summary>
        /// Agents in the quadrant with no opinion of this faction type are left out. DefaultIfEmpty
        /// makes the result 0 when no agent matches, where Average would otherwise throw on an
        /// empty sequence; for example, opinions 2 and 5 give 3.5.
        /// </summary>
        public float AverageOpinion => _agentService.AliveAgents
            .Where(agent => agent.QuadrantId == _quadrantId && agent.Opinions.Exists(Faction.Type))
            .Select(agent => (float)agent.Opinions.GetOpinion(Faction.Type))
            .DefaultIfEmpty(0f)
            .Average();
    }
}
