/*
 * Shows the current quadrant's name and the previous/next buttons that cycle quadrant focus, all
 * driven by a QuadrantNameViewModel. The label follows the view model's name stream with a
 * transition. Each button sends clicks to the view model, toggles a class from the
 * focusing-possible stream and gets a tooltip.
 */
#nullable enable

using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public class QuadrantNameView : View<QuadrantNameViewModel>
    {
        public override IDisposable Bind(QuadrantNameViewModel viewModel)
        {
            // Subscriptions are registered with this view through AddTo, and Bind returns the view
            // itself as the handle for them.
            _quadrantNameLabel.BindWithTransition(viewModel.CurrentQuadrantName, 100, 150).AddTo(this);
            
            _previousQuadrantButton.Bind(viewModel.OnPreviousClicked).AddTo(this);
            _previousQuadrantButton.BindClass(viewModel.FocusingPossibleClassName).AddTo(this);
            // The tooltip is passed as a function, so its text is built each time it is requested
            // rather than once at bind time.
            _previousQuadrantButton.BindTooltip(viewModel.PreviousButtonTooltip);
            
            _nextQuadrantButton.Bind(viewModel.OnNextClicked).AddTo(this);
            _nextQuadrantButton.BindClass(viewModel.FocusingPossibleClassName).AddTo(this);
            _nextQuadrantButton.BindTooltip(viewModel.NextButtonTooltip);
            
            return this;
        }

        [Q("quadrant-name")] private Label _quadrantNameLabel;
        [Q("previous-quadrant-button")] private Button _previousQuadrantButton;
        [Q("next-quadrant-button")] private Button _nextQuadrantButton;
    }
}
