/*
 * Binds the fear and discontent panel. The labels are set once, while the values and tooltips
 * follow view model streams. Each subscription is tied to the view, and Bind returns the view as
 * the disposable.
 */
using System;
using RALVALOR.Core.Attributes;
using RALVALOR.Core.Util;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.JourneyWindow.Stats
{
    public class JourneyStatsView : View<JourneyStatsViewModel>
    {
        [Q("fear-label")] private Label _fearLabelLabel;
        [Q("fear-value")] private Label _fearValueLabel;
        [Q("discontent-label")] private Label _discontentLabelLabel;
        [Q("discontent-value")] private Label _discontentValueLabel;

        public override IDisposable Bind(JourneyStatsViewModel viewModel)
        {
            _fearLabelLabel.text = viewModel.FearLabel;
            _fearValueLabel.Bind(viewModel.FearValue).AddTo(this);
            _fearValueLabel.BindTooltip(viewModel.FearDescription, false).AddTo(this);

            _discontentLabelLabel.text = viewModel.DiscontentLabel;
            _discontentValueLabel.Bind(viewModel.DiscontentValue).AddTo(this);
            _discontentValueLabel.BindTooltip(viewModel.DiscontentDescription, false).AddTo(this);

            return this;
        }
    }
}
