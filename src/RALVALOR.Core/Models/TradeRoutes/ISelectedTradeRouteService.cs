using System;

namespace RALVALOR.Core.Models.TradeRoutes
{
    public interface ISelectedTradeRouteService
    {
        /// <summary>
        /// Whether another trade post of the selected one's quadrant can be selected.
        /// </summary>
        bool CanChangeSelection { get; }

        /// <summary>
        /// Whether a trade post of another quadrant can be selected.
        /// </summary>
        bool CanChangeQuadrant { get; }

        /// <summary>
        /// Selects the route and opens its window.
        /// </summary>
        void Select(ITradeRoute tradeRoute);

        void SelectNext();

        void SelectPrevious();

        void SelectNextQuadrant();

        void SelectPreviousQuadrant();

        /// <summary>
        /// The previous and the current selection, now and on each change.
        /// </summary>
        IObservable<(ITradeRoute Previous, ITradeRoute Selected)> OnSelectionChangedAsObservable();
    }
}
