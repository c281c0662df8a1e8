/*
 * Renders a building's agents section, or hides it when the building has no agents. Two injected
 * factories create the row views. Bind sets the title once and keeps the enabled state and the
 * count and capacity labels in step with observables. It fills one container with a row per
 * registered agent and another with a row per empty slot.
 */
namespace RALVALOR.Game.UI.SelectedBuilding.Agents
{
    using System;
    using Factories;
    using UniRx;
    using UnityEngine.UIElements;
    using Util.UiToolkit.Extensions;
    using Zenject;

    public class AgentsView : View<AgentsViewModel>
    {
        /// <summary>
        /// Zenject fills these fields on injection, and Bind relies on them being set before it
        /// creates any rows.
        /// </summary>
        [Inject]
        private ViewFactory<AgentRowView> _agentRowViewFactory;
        
        [Inject]
        private ViewFactory<AgentRowEmptyView> _agentRowEmptyViewFactory;

        private Label _title;
        private Label _countLabel;
        private Label _capacityLabel;

        private VisualElement _agentRows;
        private VisualElement _agentsEmptyRows;

        protected override void Initialize()
        {
            _title = TemplateRoot.Q<Label>("section-agents-title");
            _countLabel = TemplateRoot.Q<Label>("agent-counter-current");
            _capacityLabel = TemplateRoot.Q<Label>("agent-counter-capacity");

            _agentRows = TemplateRoot.Q("agent-rows");
            _agentsEmptyRows = TemplateRoot.Q("agents-empty-rows");
        }

        public override IDisposable Bind(AgentsViewModel viewModel)
        {
            // When HasAgents is false, nothing is bound: the view only hides itself and subscribes
            // to nothing.
            if (viewModel.HasAgents)
            {
                TemplateRoot
                    .BindEnabled(viewModel.Enabled)
                    .AddTo(this);
                
                // Display is set in both branches, so the result does not depend on the template's
                // starting style.
                TemplateRoot.style.display = DisplayStyle.Flex;
                
                _title.text = viewModel.Title;

                _countLabel
                    .Bind(viewModel.Count)
                    .AddTo(this);
                
                _capacityLabel
                    .Bind(viewModel.Capacity)
                    .AddTo(this);
                
                // Registered agents and empty slots go into separate containers, and each
                // container is filled through its own factory.
                _agentRows
                    .Bind(viewModel.AgentRowViewModels, _agentRowViewFactory.Create)
                    .AddTo(this);

                _agentsEmptyRows
                    .Bind(viewModel.AgentRowEmptyViewModels, _agentRowEmptyViewFactory.Create)
                    .AddTo(this);
            }
            else
            {
                TemplateRoot.style.display = DisplayStyle.None;
            }
            return this;
        }
    }
}
