/*
 * Panel data for a trade caravan, taken from its trade route, its passenger agents and its current
 * trade. Passengers and resource lists are observables mapped from the caravan's change streams.
 * The trade-route button depends on how many quadrants are unlocked. Opening the trade route plays
 * a menu sound and passes the caravan's route to the trade-route selection service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric;
using RALVALOR.Core.Audio;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Caravan;
using UniRx;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.UI;
using RALVALOR.Core.Camera;
using RALVALOR.Game.UI.Agents;
using RALVALOR.Game.UI.SelectedTradeRoute;

namespace RALVALOR.Game.UI.SelectedCaravan
{
    public class SelectedTradeCaravanViewModel : SelectedCaravanViewModel
    {
        private readonly ITradeCaravan _tradeCaravan;
        private readonly ISelectedTradeRouteService _selectedTradeRouteService;
        private readonly IQuadrantService _quadrantService;

        public SelectedTradeCaravanViewModel(ITradeCaravan tradeCaravan, ISelectedCaravanService selectedCaravanService,
            ISelectedTradeRouteService selectedTradeRouteService, ICameraRepositionService cameraRepositionService, IQuadrantService quadrantService) : base(tradeCaravan,
            selectedCaravanService, cameraRepositionService)
        {
            _tradeCaravan = tradeCaravan;
            _selectedTradeRouteService = selectedTradeRouteService;
            _quadrantService = quadrantService;
        }

        /// <summary>
        /// Enabled only with at least two unlocked quadrants. StartWith emits the current answer at
        /// once, and each quadrant change counts again: with 1 unlocked the result is false, with 2
        /// it is true.
        /// </summary>
        public override IObservable<bool> CanOpenTradeRoute =>
            _quadrantService.OnAnyQuadrantChangedAsObservable()
                .Select(_ => _quadrantService.UnlockedQuadrants.Count() > 1)
                .StartWith(_quadrantService.UnlockedQuadrants.Count() > 1);
        
        public override void OpenTradeRoute()
        {
            FabricEventManager.PostEvent(FabricEventName.OpenMenu, EventAction.PlaySound);
            _selectedTradeRouteService.Select(_tradeCaravan.TradeRoute);
        }

        /// <summary>
        /// The localized trade-caravan label followed by the route's id.
        /// </summary>
        public override string CaravanName => $"{UIElementId.TradeCaravan.ToNameLocaKey().Localize()} {_tradeCaravan.TradeRoute.Id}";
        /// <summary>
        /// The origin is the quadrant of the route's building.
        /// </summary>
        public override string Origin => _tradeCaravan.TradeRoute.Building.QuadrantId.ToNameLocaKey().Localize();
        /// <summary>
        /// Passengers show while the agent collection is nonempty; each change builds fresh
        /// portrait view models for every agent.
        /// </summary>
        public override IObservable<bool> HasPassengers => _tradeCaravan.OnAgentsChangedAsObservable()
            .Select(agents => agents.Count > 0);
        public override string PassengersTitle => SelectedTradeRouteViewModel.PassengersTitleLocaKey.Localize();
        public override IObservable<IEnumerable<AgentPortraitViewModel>> Passengers =>
            _tradeCaravan.OnAgentsChangedAsObservable().Select(agents =>
                agents.Select(agent => new AgentPortraitViewModel(agent)));

        /// <summary>
        /// True when either direction holds a resource with an amount above zero; a trade that is
        /// zero in both directions hides the block.
        /// </summary>
        public override IObservable<bool> HasTradeResources => 
            _tradeCaravan.OnCurrentTradeChangedAsObservable().Select(trade => trade.OutboundResources.Resources.Any(pair => pair.Value > 0) ||
                                                                              trade.InboundResources.Resources
                                                                                  .Any(pair => pair.Value > 0));
        /// <summary>
        /// Only resources with an amount above zero get a row. Each row keeps the whole resources
        /// object for its direction, so its amount label can follow later changes.
        /// </summary>
        public override IObservable<IEnumerable<TradeResourceViewModel>> OutboundTradeResources => _tradeCaravan.OnCurrentTradeChangedAsObservable().Select(trade =>
            trade.OutboundResources.Resources.Where(pair => pair.Value > 0).Select(pair =>
                new TradeResourceViewModel(pair.Key, trade.OutboundResources)));
        public override IObservable<IEnumerable<TradeResourceViewModel>> InboundTradeResources => _tradeCaravan.OnCurrentTradeChangedAsObservable().Select(trade =>
            trade.InboundResources.Resources.Where(pair => pair.Value > 0).Select(pair =>
                new TradeResourceViewModel(pair.Key, trade.InboundResources)));
    }
}
