/*
 * Renders one agent registered to a building. Initialize looks up the row's elements. Bind sets
 * the name once and keeps the status text, perk icons and the close button's inactive class in
 * step with observables. It also sends clicks on the row to ChangeRegistration and clicks on the
 * close button to Unassign.
 */
namespace RALVALOR.Game.UI.SelectedBuilding.Agents
{
    using System;
    using Core.Audio.Fabric;
    using Core.Models.Buildings.Registrations;
    using Core.Util.UniRx;
    using UI.Icons.Perks;
    using UniRx;
    using UnityEngine.UIElements;
    using Util.UiToolkit.Extensions;

    public class AgentRowView : View<AgentRowViewModel>
    {
        private Button _root;
        private Label _nameLabel;
        private VisualElement _perks;
        private Label _statusLabel;
        private Button _unregisterButton;

        protected override void Initialize()
        {
            _root = TemplateRoot.Q<Button>("root");
            _nameLabel = TemplateRoot.Q<Label>("agent-name");
            _statusLabel = TemplateRoot.Q<Label>("agent-status");
            _perks = TemplateRoot.Q("agent-perks");
            _unregisterButton = TemplateRoot.Q<Button>("close-button");
        }

        public override IDisposable Bind(AgentRowViewModel viewModel)
        {
            _nameLabel.text = viewModel.Name;

            _statusLabel
                .Bind(viewModel.Status)
                .AddTo(this);

            _root
                .Bind(viewModel.ChangeRegistration)
                .AddTo(this);

            _perks
                .Bind<IPerkIconViewModel>(viewModel.PerkViewModels, () => new PerkIconView())
                .AddTo(this);
            
            // This class is read only once here, so it does not follow later changes to the
            // registration, unlike the inactive class bound below.
            _unregisterButton.AddToClassList(viewModel.UnregisterButtonClassName);
            
            _unregisterButton
                .Bind(viewModel.Unassign)
                .AddTo(this);
            
            _unregisterButton.BindClass(viewModel.UnregisterButtonInactiveClassName)
                .AddTo(this);

            return this;
        }
    }
}
