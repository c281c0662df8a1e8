/*
 * Renders one selectable agent row. Initialize finds the button, the two labels and the perk
 * container in the template, and Bind fills them from a SelectAgentRowViewModel. The name is
 * written once, while the status label and the perk icons follow observables. Each subscription is
 * added to this view, which Bind returns as the disposable that ends them all.
 */
using System;
using RALVALOR.Game.UI.Icons.Perks;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.SelectedBuilding.SelectAgent
{
    public class SelectAgentRowView : View<SelectAgentRowViewModel>
    {
        private Button _agentButton;
        private Label _nameLabel;
        private Label _assignedBuilding;
        private VisualElement _perks;

        protected override void Initialize()
        {
            _agentButton = TemplateRoot.Q<Button>("agent");
            _nameLabel = TemplateRoot.Q<Label>("agent-name");
            _assignedBuilding = TemplateRoot.Q<Label>("agent-assigned-building");
            _perks = TemplateRoot.Q("perk-row");
        }

        public override IDisposable Bind(SelectAgentRowViewModel viewModel)
        {
            _nameLabel.text = viewModel.Name;

            _agentButton
                .Bind(viewModel.Select)
                .AddTo(this);

            _assignedBuilding
                .Bind(viewModel.AssignedBuilding)
                .AddTo(this);

            // The factory lambda makes a fresh PerkIconView for each perk view model in every
            // emitted list.
            _perks
                .Bind<IPerkIconViewModel>(viewModel.PerkViewModels, () => new PerkIconView())
                .AddTo(this);

            return this;
        }
    }
}
