/*
 * Adapts the shared expand/collapse sub-controller for the view. Clicks are forwarded to it, and
 * its Expanded stream is mapped into button visibility and root class toggles. Captions come from
 * the selected-agent localization table and are upper-cased.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.SelectedAgent
{
    public class ExpandCollapseViewModel
    {
        private readonly ExpandCollapseSubController _expandCollapseSubController;

        private static readonly LocaKey ExpandButtonTextLocaKey = new LocaKey(TableReferenceId.SelectedAgent, "expandCollapse.ExpandButtonTextLabel");
        private static readonly LocaKey CollapseButtonTextLocaKey = new LocaKey(TableReferenceId.SelectedAgent, "expandCollapse.CollapseButtonTextLabel");

        public ExpandCollapseViewModel(
            ExpandCollapseSubController expandCollapseSubController)
        {
            _expandCollapseSubController = expandCollapseSubController;
        }

        public void Expand()
        {
            _expandCollapseSubController.Expand();
        }

        public void Collapse()
        {
            _expandCollapseSubController.Collapse();
        }

        public string ExpandButtonText => ExpandButtonTextLocaKey.Localize().ToAllcaps();

        public string CollapseButtonText => CollapseButtonTextLocaKey.Localize().ToAllcaps();

        /// <summary>
        /// Negated so the expand button only shows while the panel is collapsed, whereas the
        /// collapse button uses the flag unchanged.
        /// </summary>
        public IObservable<bool> ExpandButtonVisible => _expandCollapseSubController.Expanded.Select(value => !value);


        public IObservable<bool> CollapseButtonVisible => _expandCollapseSubController.Expanded;

        /// <summary>
        /// Each tuple pairs a class name with whether it should be applied. For example, Expanded
        /// true yields (popup-full, true) here and (bottom-ui, false) below.
        /// </summary>
        public IObservable<Tuple<string, bool>> ExpandedClassName =>
            _expandCollapseSubController.Expanded.Select(value => Tuple.Create("popup-full", value));

        public IObservable<Tuple<string, bool>> CollapsedClassName =>
            _expandCollapseSubController.Expanded.Select(value => Tuple.Create("bottom-ui", !value));
    }
}
