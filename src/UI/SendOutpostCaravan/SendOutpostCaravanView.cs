/*
 * Fills the outpost caravan window from its view model. Titles, quadrant names and capacities are
 * copied once as plain text. Agent counts, the two agent card lists, the send action and the
 * button's enabled state are bound as live subscriptions. Each subscription is added to this view,
 * and the view itself is returned as the disposable for the whole binding.
 */
using System;
using RALVALOR.Game.UI.Agents.Cards;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.SendOutpostCaravan
{
    public class SendOutpostCaravanView : View<SendOutpostCaravanViewModel>
    {
        /// <summary>
        /// Builds one agent card for each agent view model, for both the remaining list and the
        /// selected list.
        /// </summary>
        [Inject] private ViewFactory<AgentCardView> _agentViewFactory;

        [Q("title")] private Label _titleLabel;

        [Q("agents-description")] private Label _agentsDescription;

        [Q("description-remaining.quadrant-name")] private Label _remainingQuadrantName;

        [Q("description-remaining.agents-count")]
        private Label _remainingAgentsCount;

        [Q("description-remaining.agents-capacity")]
        private Label _remainingAgentsCapacity;

        [Q("description-selected.quadrant-name")]
        private Label _selectedQuadrantName;

        [Q("description-selected.agents-count")]
        private Label _selectedAgentsCount;

        [Q("description-selected.agents-capacity")]
        private Label _selectedAgentsCapacity;

        [Q("remaining-agents")] private VisualElement _remainingAgents;

        [Q("selected-agents")] private VisualElement _selectedAgents;

        [Q("send-outpost-caravan-button")] private Button _sendOutpostCaravanButton;

        /// <summary>
        /// Only the Bind calls track later changes; the plain text assignments are not refreshed
        /// once this method returns.
        /// </summary>
        public override IDisposable Bind(SendOutpostCaravanViewModel viewModel)
        {
            _titleLabel.text = viewModel.Title;
            _agentsDescription.text = viewModel.Description;
            _remainingQuadrantName.text = viewModel.RemainingQuadrantName;
            _remainingAgentsCount.Bind(viewModel.RemainingAgentsCount).AddTo(this);
            _remainingAgentsCapacity.text = viewModel.RemainingAgentsCapacity;
            _selectedQuadrantName.text = viewModel.SelectedQuadrantName;
            _selectedAgentsCount.Bind(viewModel.SelectedAgentsCount).AddTo(this);
            _selectedAgentsCapacity.text = viewModel.SelectedAgentsCapacity;
            // Both lists use the same card factory, so an agent card looks the same whichever side
            // it is on.
            _remainingAgents.Bind(viewModel.RemainingAgentViewModels, _agentViewFactory.Create)
                            .AddTo(this);
            _selectedAgents.Bind(viewModel.SelectedAgentViewModels, _agentViewFactory.Create)
                           .AddTo(this);
            _sendOutpostCaravanButton.text = viewModel.SendButtonLabel;
            _sendOutpostCaravanButton.Bind(viewModel.SendOutpostCaravan).AddTo(this);
            // The enabled binding is separate from the click binding, so the button's state
            // follows CanSendOutpostCaravan even when no click happens.
            _sendOutpostCaravanButton.BindEnabled(viewModel.CanSendOutpostCaravan).AddTo(this);
            
            return this;
        }
    }
}
