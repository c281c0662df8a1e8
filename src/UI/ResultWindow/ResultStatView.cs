/*
 * Copies one result statistic's label and value into two labels, once at bind time, with no
 * subscriptions.
 */
#nullable enable

using System;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.ResultWindow
{
    public class ResultStatView : View<ResultStatViewModel>
    {
        public override IDisposable Bind(ResultStatViewModel viewModel)
        {
            _label.text = viewModel.Label;
            _value.text = viewModel.Value;

            return this;
        }
        
        [Q("label")] private Label _label;
        [Q("value")] private Label _value;
    }
}
