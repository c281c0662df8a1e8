/*
 * Keeps which trade route is selected, together with the one selected before it, and lets the
 * player step through routes. Stepping moves either among the routes of the selected route's
 * origin quadrant or between origin quadrants. Every selection goes through Select, which also
 * shows the selected-route window. The route lists are read from the trade route service again on
 * each use, so new routes show up without any sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.TradeRoutes
{
    public class SelectedTradeRouteService : ISelectedTradeRouteService
    {
        private readonly ITradeRouteService _tradeRouteService;
        private readonly IUIElementService _uiElementService;
        /// <summary>
        /// Starts at (null, null) and, as a ReactiveProperty, replays the current pair to each new
        /// observer.
        /// </summary>
        private readonly ReactiveProperty<(ITradeRoute Previous, ITradeRoute Selected)> _selection = new();

        public SelectedTradeRouteService(ITradeRouteService tradeRouteService, IUIElementService uiElementService)
        {
            _tradeRouteService = tradeRouteService;
            _uiElementService = uiElementService;
        }

        public ITradeRoute Selected => _selection.Value.Selected;

        /// <summary>
        /// With nothing selected the list is empty, so this is false.
        /// </summary>
        public bool CanChangeSelection => RoutesOfSelectedQuadrant.Count > 1;

        /// <summary>
        /// Counts distinct origins whether or not a route is selected, so SelectOtherQuadrant
        /// checks Selected on its own.
        /// </summary>
        public bool CanChangeQuadrant => Origins.Count > 1;

        private IReadOnlyList<ITradeRoute> RoutesOfSelectedQuadrant =>
            _tradeRouteService.TradeRoutes.Where(route => Selected != null && route.Origin == Selected.Origin).ToList();

        /// <summary>
        /// Sorted so that the next and previous quadrant follow a fixed order.
        /// </summary>
        private IReadOnlyList<QuadrantId> Origins =>
            _tradeRouteService.TradeRoutes.Select(route => route.Origin).Distinct().OrderBy(origin => origin).ToList();

        public void Select(ITradeRoute tradeRoute)
        {
            // The route selected until now becomes Previous. The window is shown on each call,
            // even when the pair does not change.
            _selection.Value = (Selected, tradeRoute);
            _uiElementService.ShowUiElement(UIElementId.SelectedTradeRoute);
        }

        public void SelectNext()
        {
            SelectInQuadrant(1);
        }

        public void SelectPrevious()
        {
            SelectInQuadrant(-1);
        }

        public void SelectNextQuadrant()
        {
            SelectOtherQuadrant(1);
        }

        public void SelectPreviousQuadrant()
        {
            SelectOtherQuadrant(-1);
        }

        public IObservable<(ITradeRoute Previous, ITradeRoute Selected)> OnSelectionChangedAsObservable()
        {
            return _selection;
        }

        private void SelectInQuadrant(int offset)
        {
            if (CanChangeSelection)
            {
                Select(RoutesOfSelectedQuadrant.AtOffset(Selected, offset));
            }
        }

        private void SelectOtherQuadrant(int offset)
        {
            if (Selected != null && CanChangeQuadrant)
            {
                var origin = Origins.AtOffset(Selected.Origin, offset);
                // Takes the first route of that origin in the service's list order, not the route
                // the player last had selected there.
                Select(_tradeRouteService.TradeRoutes.First(route => route.Origin == origin));
            }
        }
    }
}
