/*
 * Binds the quadrant population display: the whole template gets the view model's description as a
 * tooltip. The value label animates changes of the population value.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public class QuadrantPopulationView : View<QuadrantPopulationViewModel>
    {
        public override IDisposable Bind(QuadrantPopulationViewModel viewModel)
        {
            TemplateRoot.BindTooltip(viewModel.Description).AddTo(this);
            // Besides the value stream, the quadrant-id change stream is passed in, so switching
            // quadrants can also trigger the label's transition.
            _valueLabel.BindWithTransition(viewModel.Value, viewModel.QuadrantIdChanged, 50, 150).AddTo(this);
            
            return this;
        }

        [Q("value")] private Label _valueLabel;
    }
}
