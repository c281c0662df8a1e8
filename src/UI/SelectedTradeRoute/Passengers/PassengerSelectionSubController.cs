/*
 * Agent picker for the selected trade route panel: Initialize hands each chosen agent to the
 * route's AddPassenger, and the element id ties the picker to that panel.
 */
namespace RALVALOR.Game.UI.SelectedTradeRoute.Passengers {
    using Core.Models.Agents;
    using Core.Models.TradeRoutes;
    using Core.UI;
    using RALVALOR.Game.UI.Agents.Cards;

    public class PassengerSelectionSubController : AgentSelectionSubController {
        public void Initialize(ITradeRoute tradeRoute) { base.Initialize(tradeRoute.AddPassenger); }

        public override UIElementId UIElementId {
            get { return UIElementId.SelectedTradeRoute; }
        }
    }
}
