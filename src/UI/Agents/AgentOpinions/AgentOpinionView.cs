/*
 * Shows one agent's opinion as a clickable entry. Initialize looks up the portrait, name, opinion
 * and perk elements by name once, and Bind fills them from the view model. Bind also makes a left
 * click anywhere on the template run Select. Each subscription is registered on the view with
 * AddTo, and the view itself is returned as the disposable for the binding.
 */
using System;
using RALVALOR.Game.UI.Icons.Perks;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.Agents.AgentOpinions
{
    public class AgentOpinionView : View<AgentOpinionViewModel>
    {
        private AgentPortraitView _portraitView = null!;
        private Label _nameLabel = null!;
        private Label _opinionLabel = null!;
        private VisualElement _perksContainer = null!;

        protected override void Initialize()
        {
            _portraitView = TemplateRoot.Q("agent-portrait").As<AgentPortraitView>();
            _nameLabel = TemplateRoot.Q<Label>("agent-name");
            _opinionLabel = TemplateRoot.Q<Label>("agent-opinion");
            _perksContainer = TemplateRoot.Q("perks");
        }

        public override IDisposable Bind(AgentOpinionViewModel viewModel)
        {
            TemplateRoot.BindLeftClick(viewModel.Select).AddTo(this);
            _portraitView.Bind(viewModel.PortraitViewModel).AddTo(this);
            _nameLabel.text = viewModel.Name;
            _opinionLabel.text = viewModel.Opinion;
            // Perk icons are built directly with a new PerkIconView for each perk view model, not
            // through an injected factory.
            _perksContainer.Bind(viewModel.PerkViewModels, () => new PerkIconView()).AddTo(this);

            return this;
        }
    }
}
