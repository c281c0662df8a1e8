/*
 * Lays out a group of agent slots: one list of filled slots and one list of empty slots, each
 * built through its own injected view factory. It also binds a nested agent-card panel for picking
 * agents. A subclass of AgentSlotsViewModel supplies both slot streams and the card-panel view
 * model, which decides when that panel is visible.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Game.UI.Agents.Cards;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.Agents.Slots
{
    public class AgentSlotsView : View<AgentSlotsViewModel>
    {
        [Inject] private ViewFactory<AgentSlotView> _agentSlotViewFactory = null!;
        [Inject] private ViewFactory<AgentSlotEmptyView> _agentRowEmptyViewFactory = null!;
        
        [Q("agent-slots-selected")] private VisualElement _agentSlots = null!;
        [Q("agent-slots-empty")] private VisualElement _agentSlotsEmpty = null!;
        [Q("agent-cards")] private VisualElement _agentCards = null!;

        public override IDisposable Bind(AgentSlotsViewModel viewModel)
        {
            _agentSlots.Bind(viewModel.AgentSlotsViewModels, _agentSlotViewFactory.Create).AddTo(this);
            _agentSlotsEmpty.Bind(viewModel.AgentSlotsEmptyViewModels, _agentRowEmptyViewFactory.Create).AddTo(this);
            // The nested "agent-cards" element is bound as an AgentCardsView, so its visibility
            // follows the selection controller behind SelectAgentSlotsViewModel.
            _agentCards.As<AgentCardsView>().Bind(viewModel.SelectAgentSlotsViewModel).AddTo(this);
            return this;
        }
    }

    /// <summary>
    /// Filled and empty slots come as two separate streams and fill two separate containers.
    /// </summary>
    public abstract class AgentSlotsViewModel
    {
        public abstract IObservable<IEnumerable<AgentSlotViewModel>> AgentSlotsViewModels { get; }
        public abstract IObservable<IEnumerable<AgentSlotEmptyViewModel>> AgentSlotsEmptyViewModels { get; }
        public abstract AgentCardsViewModel SelectAgentSlotsViewModel { get; }
    }
}
