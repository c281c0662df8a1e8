/*
 * Displays the tribe population. It finds the count and capacity labels by name and binds them,
 * plus a tooltip on the template root, to the view model's streams. It returns itself as the
 * disposable holding those bindings.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.ResourcesBar
{
    public class TribePopulationView : View<TribePopulationViewModel>
    {
        private Label _agentCountLabel;
        private Label _agentCapacityLabel;

        protected override void Initialize()
        {
            _agentCountLabel = TemplateRoot.Q<Label>("tribe-population-count");
            _agentCapacityLabel = TemplateRoot.Q<Label>("tribe-population-capacity");
        }

        public override System.IDisposable Bind(TribePopulationViewModel viewModel)
        {
            TemplateRoot.BindTooltip(viewModel.Description).AddTo(this);

            _agentCountLabel.Bind(viewModel.AgentCount).AddTo(this);
            _agentCapacityLabel.Bind(viewModel.AgentCapacity).AddTo(this);

            return this;
        }
    }
}
