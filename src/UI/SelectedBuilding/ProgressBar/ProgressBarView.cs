/*
 * Shows a building's progress as a bar width, a resource icon and a percentage text, and hides
 * itself for buildings without progress.
 */
using System;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.ProgressBar
{
    public class ProgressBarView : View<ProgressBarViewModel>
    {
        [Q("bar")] private VisualElement _bar;
        [Q("icon")] private VisualElement _icon;
        [Q("percentage")] private Label _percentageLabel;

        public override IDisposable Bind(ProgressBarViewModel viewModel)
        {
            TemplateRoot.SetDisplay(viewModel.HasProgress);

            // The view model's observables read a progress source that exists only for such
            // buildings, so nothing is bound when HasProgress is false.
            if (viewModel.HasProgress)
            {
                _bar.BindStyle(viewModel.GrowthBarWidth, (element, length) => element.style.width = length).AddTo(this);
                _icon.AddToClassList(viewModel.ResourceIconClassName);
                _percentageLabel.Bind(viewModel.ProgressPercentage).AddTo(this);
            }
            
            return this;
        }
    }
}
