/*
 * Adapts the current-quadrant and quadrant-focus services for the quadrant name view. It exposes
 * the localized quadrant name as a stream and a class-toggle stream for the navigation buttons. It
 * also provides tooltip factories that include the configured hotkeys, and click handlers that
 * move focus backward or forward. It holds no state of its own beyond the two services; every
 * member reads from or calls into them.
 */
#nullable enable

using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Quadrants.Focusing;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public class QuadrantNameViewModel
    {
        private static readonly LocaKey PreviousButtonTooltipLabel = new(TableReferenceId.InGameTable, "navigation.previous.tooltip");
        private static readonly LocaKey NextButtonTooltipLabel = new(TableReferenceId.InGameTable, "navigation.next.tooltip");
        
        private readonly ICurrentQuadrantService _currentQuadrantService;
        private readonly IQuadrantFocusService _quadrantFocusService;
        
        public QuadrantNameViewModel(ICurrentQuadrantService currentQuadrantService, IQuadrantFocusService quadrantFocusService)
        {
            _currentQuadrantService = currentQuadrantService;
            _quadrantFocusService = quadrantFocusService;
        }

        /// <summary>
        /// Each read of this property builds a new observable from the service's change stream,
        /// mapping each quadrant id to its localized name through the Localize operator.
        /// </summary>
        public IObservable<string> CurrentQuadrantName => _currentQuadrantService
            .OnCurrentQuadrantIdChangedAsObservable()
            .Localize(quadrantId => quadrantId.ToNameLocaKey().Localize());

        /// <summary>
        /// StartWith emits the service's current FocusingPossible value first, so a bound button
        /// gets the right class at once instead of waiting for the next change. Each item pairs the
        /// class name "possible" with whether it should be present.
        /// </summary>
        public IObservable<Tuple<string, bool>> FocusingPossibleClassName => _quadrantFocusService
            .OnFocusingPossibleChangedAsObservable()
            .StartWith(_quadrantFocusService.FocusingPossible)
            .Select(focusPossible => Tuple.Create("possible", focusPossible));

        /// <summary>
        /// Built as a function so the label is localized and the hotkey is read each time the
        /// tooltip is shown. Reading them when the view model is built would fix both values then.
        /// </summary>
        public Func<string> PreviousButtonTooltip => () =>
            $"{PreviousButtonTooltipLabel.Localize().ToWhite()} ({_quadrantFocusService.FocusPreviousHotKey})";
        
        public Func<string> NextButtonTooltip => () =>
            $"{NextButtonTooltipLabel.Localize().ToWhite()} ({_quadrantFocusService.FocusNextHotKey})";

        /// <summary>
        /// Only forwards to the focus service; whether a previous quadrant exists is decided there.
        /// </summary>
        public void OnPreviousClicked()
        {
            _quadrantFocusService.FocusPrevious();
        }

        public void OnNextClicked()
        {
            _quadrantFocusService.FocusNext();
        }
    }
}
