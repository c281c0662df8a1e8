/*
 * Backs the trade route button. HasTradeRoute checks the building's type, and CanOpenTradeRoute
 * follows quadrant unlocks. OpenTradeRoute hands the building's route to the selected-trade-route
 * service.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Assignments;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.TradeRoutes;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.TradeRoute
{
    [UsedImplicitly]
    public class TradeRouteViewModel
    {
        private static readonly LocaKey OpenTradeRouteLocaKey = new(TableReferenceId.UI_Components, "openTradeRoute");

        private readonly ISelectedTradeRouteService _selectedTradeRouteService;
        private readonly IQuadrantService _quadrantService;
        private readonly IBuilding _building;

        public TradeRouteViewModel(
            IBuilding building,
            ISelectedTradeRouteService selectedTradeRouteService,
            IQuadrantService quadrantService)
        {
            _building = building;
            _selectedTradeRouteService = selectedTradeRouteService;
            _quadrantService = quadrantService;
        }

        public bool HasTradeRoute => _building is ITradeRouteBuilding;

        public string OpenTradeRouteButtonLabel => OpenTradeRouteLocaKey.Localize();

        /// <summary>
        /// Starts with the current value and recomputes on any quadrant change. It needs at least
        /// two unlocked quadrants: one gives false, two give true. The sequence is counted afresh
        /// each time.
        /// </summary>
        public IObservable<bool> CanOpenTradeRoute => _quadrantService.OnAnyQuadrantChangedAsObservable()
            .Select(_ => _quadrantService.UnlockedQuadrants.Count() > 1)
            .StartWith(_quadrantService.UnlockedQuadrants.Count() > 1);

        /// <summary>
        /// Casts without a check, so call it only when HasTradeRoute is true, as the view does.
        /// </summary>
        public void OpenTradeRoute()
        {
            FabricEventManager.PostEvent(FabricEventName.PlayMenuClick);
            _selectedTradeRouteService.Select(((ITradeRouteBuilding)_building).TradeRoute);
        }
    }
}
