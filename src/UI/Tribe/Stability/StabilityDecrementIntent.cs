/*
 * Runs when the player asks to lower the tribe's stability. If the stability allows it, a click
 * sound plays, the change is paid for, and only then is the value decremented. The stability
 * itself picks one of two kinds of payment: influence taken from the center resource account, or a
 * number of randomly chosen agents removed from the tribe.
 */
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Models.Tribe.Stability;
using RALVALOR.Core.Util.Randomness;
using Zenject;

namespace RALVALOR.Game.UI.Tribe.Stability
{
    public class StabilityDecrementIntent
    {
        private readonly IStabilityService _stabilityService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly IAgentService _agentService;

        [Inject]
        public StabilityDecrementIntent(IStabilityService stabilityService,
            IResourceAccountService resourceAccountService,
            IAgentService agentService)
        {
            _stabilityService = stabilityService;
            _resourceAccountService = resourceAccountService;
            _agentService = agentService;
        }

        public void Execute()
        {
            IStability stability = _stabilityService.Stability;
            // When decrementing isn't allowed nothing happens at all: no sound, no cost, no
            // change.
            if (stability.CanBeDecremented)
            {
                FabricEventManager.PostEvent(FabricEventName.AbilityClick, EventAction.PlaySound);
                if (!stability.ChangeCostsAgentLoss)
                {
                    RemoveInfluence(stability);
                }
                else
                {
                    RemoveAgents(stability);
                }

                // Decrementing after payment means the cost is read from the stability before the
                // change.
                stability.Decrement();
            }
        }

        private void RemoveInfluence(IInfluenceableValue stability)
        {
            _resourceAccountService.Center.Remove(ResourceType.Influence, stability.ChangeCosts);
        }

        private void RemoveAgents(IInfluenceableValue stability)
        {
            foreach (var agent in _agentService.SafeAgentsToDisappear.TakeRandom(stability.AgentLossCount))
            {
                agent.Disappear(DisappearingReason.RemovedFromTribe);
            }
        }
    }
}
