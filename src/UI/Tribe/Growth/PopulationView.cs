/*
 * Shows the tribe's population count, capacity and growth progress. Initialize looks up the
 * template elements by name, and it looks up the inner bar inside the growth progress bar. Bind
 * attaches tooltips to the population container and the growth bar and binds the two labels to
 * text streams. It also sets the inner bar's width from each percentage the view model emits.
 */
using System;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Tribe.Growth
{
    public class PopulationView : View<PopulationViewModel>
    {
        private VisualElement _tribePopulationContainer;
        private Label _agentCountLabel;
        private Label _agentCapacityLabel;


        private VisualElement _progressBar;
        private VisualElement _growthProgressBar;

        protected override void Initialize()
        {
            _tribePopulationContainer = TemplateRoot.Q("tribe-population-level");
            _agentCountLabel = TemplateRoot.Q<Label>("tribe-population-count");
            _agentCapacityLabel = TemplateRoot.Q<Label>("tribe-population-capacity");
            _growthProgressBar = TemplateRoot.Q("growth-progress-bar");
            _progressBar = _growthProgressBar.Q("bar");
        }

        public override IDisposable Bind(PopulationViewModel viewModel)
        {
            _tribePopulationContainer.BindTooltip(viewModel.PopulationDescription).AddTo(this);
            _agentCountLabel.Bind(viewModel.PopulationCount).AddTo(this);
            _agentCapacityLabel.Bind(viewModel.PopulationCapacity).AddTo(this);
            _growthProgressBar.BindTooltip(viewModel.GrowthBarDescription).AddTo(this);
            // Each emitted length is already a percentage clamped to 0–100 by the view model, so
            // it can be assigned to the width directly.
            _progressBar.BindStyle(viewModel.GrowthBarWidth, (element, length) => element.style.width = length).AddTo(this);
            return this;
        }
    }
}
