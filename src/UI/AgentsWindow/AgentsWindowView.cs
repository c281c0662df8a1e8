/*
 * Renders the agents window. Initialize caches the "title" label and the "agents" container from
 * the template. Bind sets the title text once and fills the container from the view model's card
 * collection, creating one AgentCardView per entry through the injected factory. That collection
 * binding is disposed together with the view.
 */
using System;
using RALVALOR.Game.UI.Agents.Cards;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.AgentsWindow
{
    public class AgentsWindowView : View<AgentsWindowViewModel>
    {
        [Inject] private ViewFactory<AgentCardView> _agentCardViewFactory;

        private Label _titleLabel;
        private VisualElement _agentsContainer;

        protected override void Initialize()
        {
            _titleLabel = TemplateRoot.Q<Label>("title");
            _agentsContainer = TemplateRoot.Q("agents");
        }

        public override IDisposable Bind(AgentsWindowViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;
            _agentsContainer
                .Bind(viewModel.AgentViewModels, _agentCardViewFactory.Create)
                .AddTo(this);

            // The view itself is returned as the binding's disposable, so disposing it also drops
            // the collection binding added to it.
            return this;
        }
    }
}
