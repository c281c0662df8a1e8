/*
 * Lowers the tribe's tolerance by one step when the model allows it, and charges the change cost
 * first. Execute reads the tolerance from the service and plays the toolbar sound. It then either
 * withdraws influence from the central resource account or makes randomly chosen agents disappear,
 * depending on ChangeCostsAgentLoss. Decrement is called only after that, so ChangeCosts and
 * AgentLossCount are read at the level before the change.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Tolerance;
using RALVALOR.Core.Util.Randomness;
using Zenject;

namespace RALVALOR.Game.UI.Tribe.Tolerance
{
    public class ToleranceDecrementIntent
    {
        private readonly IToleranceService _toleranceService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly IAgentService _agentService;

        [Inject]
        public ToleranceDecrementIntent(
            IToleranceService toleranceService,
            IResourceAccountService resourceAccountService,
            IAgentService agentService)
        {
            _toleranceService = toleranceService;
            _resourceAccountService = resourceAccountService;
            _agentService = agentService;
        }

        public void Execute()
        {
            Core.Models.Tribe.Tolerance.ITolerance tolerance = _toleranceService.Tolerance;

            // When the tolerance cannot drop, nothing happens: no sound, no cost and no change.
            if (tolerance.CanBeDecremented)
            {
                FabricEventManager.PostEvent(FabricEventName.UIToolbarToleranceChange);
                
                if (!tolerance.ChangeCostsAgentLoss)
                {
                    RemoveInfluence(tolerance);
                }
                else
                {
                    RemoveAgents(tolerance);
                }

                tolerance.Decrement();
            }
        }

        private void RemoveInfluence(IInfluenceableValue tolerance)
        {
            _resourceAccountService.Center.Remove(ResourceType.Influence, tolerance.ChangeCosts);
        }

        private void RemoveAgents(IInfluenceableValue tolerance)
        {
            // TakeRandom draws AgentLossCount agents from the pool the agent service marks as safe
            // to disappear, and each one leaves with the tolerance-change reason.
            foreach (Agent agent in _agentService.SafeAgentsToDisappear.TakeRandom(tolerance.AgentLossCount))
            {
                agent.Disappear(DisappearingReason.ToleranceChange);
            }
        }
    }
}
