/*
 * Renders one empty agent slot. Initialize looks up two labels and the root button in the
 * template, and Bind fills the labels from the view model and sends button clicks to its Select
 * method.
 */
namespace RALVALOR.Game.UI.SelectedBuilding.Agents
{
    using System;
    using UniRx;
    using UnityEngine.UIElements;
    using Util.UiToolkit.Extensions;

    public class AgentRowEmptyView : View<AgentRowEmptyViewModel>
    {
        private Label _emptySlotLabel;
        private Label _agentChangeLabel;
        private Button _selectButton;

        protected override void Initialize()
        {
            _emptySlotLabel = TemplateRoot.Q<Label>("empty-slot");
            _agentChangeLabel = TemplateRoot.Q<Label>("agent-change");
            _selectButton = TemplateRoot.Q<Button>("root");
        }

        public override IDisposable Bind(AgentRowEmptyViewModel viewModel)
        {
            // Both texts are set once as plain strings, so a later change in the view model does
            // not show until Bind runs again.
            _emptySlotLabel.text = viewModel.EmptyName;
            _agentChangeLabel.text = viewModel.ChangeName;
            
            _selectButton
                .Bind(viewModel.Select)
                .AddTo(this);
            
            return this;
        }
    }
}
