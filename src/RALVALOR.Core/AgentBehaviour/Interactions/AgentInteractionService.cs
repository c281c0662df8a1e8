/*
 * On rounds divisible by sixty, including round 0, the active-agent snapshot is grouped by tile
 * and paired off in list order, and Meet resolves each pair. Meet records the attempt on both
 * agents before checking the keep-apart order. It then rolls a single random number that picks one
 * shared result and applies it to both agents in both directions. The positive chance comes from
 * the tribe's tolerance each time it is read.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.AgentBehaviour.StopAgentInteractions;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Tolerance;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Randomness;

namespace RALVALOR.Core.AgentBehaviour.Interactions
{
    /// <summary>
    /// Every <see cref="IntervalInTicks"/> ticks the active members on the same tile meet in pairs. Unless they are
    /// ordered to keep apart, they interact: well with the chance <see cref="ToleranceBaseValue"/>, otherwise
    /// neutrally or badly with equal chances; each one's opinion of the other changes by
    /// <see cref="OpinionChange"/> accordingly.
    /// </summary>
    public class AgentInteractionService : IAgentInteractionService, ITimeDependent
    {
        public const int IntervalInTicks = 60;

        public const int OpinionChange = 10;

        private readonly IAgentService _agentService;
        private readonly IToleranceService _toleranceService;
        private readonly IStopInteractionsService _stopInteractionsService;

        public AgentInteractionService(IAgentService agentService, IToleranceService toleranceService,
            IStopInteractionsService stopInteractionsService)
        {
            _agentService = agentService;
            _toleranceService = toleranceService;
            _stopInteractionsService = stopInteractionsService;
        }

        /// <summary>
        /// Maps tolerance linearly onto 0 to 1: the scale's minimum gives 0, its maximum 1, and a
        /// value halfway gives 0.5. The cast makes the division floating point.
        /// </summary>
        public float ToleranceBaseValue => (float)(_toleranceService.Tolerance.Value - TribeScaleValue.MinValue) /
                                           (TribeScaleValue.MaxValue - TribeScaleValue.MinValue);

        public void DoTick(Tick tick)
        {
            if (tick.Round % IntervalInTicks != 0)
            {
                return;
            }

            foreach (IGrouping<Position, Agent> tile in _agentService.ActiveAgentsSnapshot.GroupBy(agent => agent.CurrentPosition))
            {
                List<Agent> agents = tile.ToList();
                // Agents pair by their place in the group: three agents on a tile give one pair
                // and the third meets nobody; a lone agent never meets.
                for (int i = 0; i + 1 < agents.Count; i += 2)
                {
                    Meet(agents[i], agents[i + 1]);
                }
            }
        }

        private void Meet(Agent first, Agent second)
        {
            // Attempts are recorded even when the order then stops the interaction.
            first.AttemptInteraction();
            second.AttemptInteraction();
            if (_stopInteractionsService.StopInteractions.Status == StopInteractionsStatus.Active)
            {
                return;
            }

            float chance = Random.Range(0f, 1f);
            // With a tolerance value of 0.4, a roll below 0.4 is positive, below 0.7 neutral and
            // otherwise negative, a 40/30/30 split; the non-positive share is always halved.
            AgentInteractionResult result = chance < ToleranceBaseValue ? AgentInteractionResult.Positive
                : chance < (1f + ToleranceBaseValue) / 2f ? AgentInteractionResult.Neutral
                : AgentInteractionResult.Negative;
            int change = result switch
            {
                AgentInteractionResult.Positive => OpinionChange,
                AgentInteractionResult.Negative => -OpinionChange,
                _ => 0
            };
            // Both agents get the same result and change, each toward the other, and
            // OpinionsChanged is raised after each one's change.
            foreach ((Agent agent, Agent other) in new[] { (first, second), (second, first) })
            {
                agent.PerformInteraction(new AgentInteraction(result));
                agent.Opinions.ChangeOpinion(other.Id, change);
                agent.Opinions.OpinionsChanged();
            }
        }
    }
}
