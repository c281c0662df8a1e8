/*
 * Extends the shared inner conflict view for active conflicts with a score style class and the
 * localized days-left label and value. The base Bind runs first so that the shared fields are
 * filled before these.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Cohesion.InnerConflicts
{
    public class InnerConflictActiveView : InnerConflictView
    {
        [Q("score")]
        private VisualElement _score;
        [Q("days-left-value")]
        private Label _daysLeftValue;
        [Q("days-left-label")]
        private Label _daysLeftLabel;

        public override IDisposable Bind(InnerConflictViewModel viewModel)
        {
            base.Bind(viewModel);
            
            _score.AddToClassList(viewModel.ScoreClassName);
            _daysLeftValue.text = viewModel.DaysLeftValue;
            _daysLeftLabel.text = viewModel.DaysLeftLabel;
            return this;
        }
    }
}
