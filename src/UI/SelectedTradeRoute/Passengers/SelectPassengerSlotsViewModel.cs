/*
 * Supplies the agent cards offered for a trade route's passenger slots, reusing the
 * AgentCardsViewModel base with a route-specific filter.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Game.UI.Agents.Cards;
using UniRx;

namespace RALVALOR.Game.UI.SelectedTradeRoute.Passengers
{
    public class SelectPassengerSlotsViewModel : AgentCardsViewModel
    {
        private readonly ITradeRoute _tradeRoute;
        
        public SelectPassengerSlotsViewModel(IAgentService agentService, IPerkService perkService,
            ITradeRoute tradeRoute, AgentSelectionSubController explorerSelectionSubController) : base(
            agentService, perkService, explorerSelectionSubController)
        {
            _tradeRoute = tradeRoute;
        }

        /// <summary>
        /// Recomputes the cards whenever the active-agent count or the route changes, both mapped
        /// to Unit so the streams can merge. An agent is listed only if it is in the building's
        /// quadrant, can become a passenger and is not already assigned to that building; choosing
        /// a card confirms that agent through the selection sub-controller.
        /// </summary>
        public override IObservable<System.Collections.Generic.IEnumerable<AgentCardViewModel>> AgentCardViewModels => AgentService.ActiveAgents
            .ObserveCountChanged()
            .Select(_ => Unit.Default)
            .Merge(_tradeRoute.OnChangedAsObservable().Select(_ => Unit.Default))
            .Select(_ => AgentService.ActiveAgents.Where(agent => agent.QuadrantId == _tradeRoute.Building.QuadrantId).Where(agent => agent.CanBecomeTradePassenger)
                .Where(agent => !agent.IsAssignedTo(_tradeRoute.Building)).Select(agent => new AgentCardViewModel(PerkService, agent,
                    () => AgentSelectionSubController.ConfirmSelection(agent))));
    }
}
