/*
 * Extends the shared inner conflict view for locked or progressing conflicts with the localized
 * versus text and a bar whose height is the conflict's progress in percent.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Cohesion.InnerConflicts
{
    public class InnerConflictProgressingView : InnerConflictView
    {
        [Q("versus")]
        private Label _versus;
        [Q("bar")]
        private VisualElement _bar;
        
        public override IDisposable Bind(InnerConflictViewModel viewModel)
        {
            base.Bind(viewModel);
            
            _versus.text = viewModel.Versus;
            _bar.style.height = viewModel.BarHeight;
            return this;
        }
    }
}
