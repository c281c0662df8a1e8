/*
 * Holds the state of an agent-selection mode: a reactive enabled flag that views use for
 * visibility, and an optional agent that the chosen one should replace. StartSelection or
 * StartReplacement turn the mode on. ConfirmSelection passes the chosen agent and the replacement
 * target, null for a plain selection, to the callback given to Initialize, then resets.
 * CancelSelection and the Escape key reset without calling it.
 */
using System;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.UI;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.Agents.Cards
{
    public abstract class AgentSelectionSubController : IUiElementEscapeKeyHandlingController
    {
        private readonly IReactiveProperty<bool> _enabled = new ReactiveProperty<bool>();
        private Action<Agent, Agent?> _confirmSelectionAction = null!;

        public abstract UIElementId UIElementId { get; }

        /// <summary>
        /// Subclasses must call this before ConfirmSelection, since the callback field is otherwise
        /// null.
        /// </summary>
        protected void Initialize(Action<Agent, Agent?> confirmSelectionAction)
        {
            _confirmSelectionAction = confirmSelectionAction;
            _enabled.Value = false;
        }

        public IObservable<bool> Enabled => _enabled;
        private Agent? AgentToReplace { get; set; }

        public void CancelSelection()
        {
            AgentToReplace = null;
            _enabled.Value = false;
        }

        public void StartReplacement(Agent agent)
        {
            AgentToReplace = agent;
            _enabled.Value = true;
        }
        
        /// <summary>
        /// Leaves AgentToReplace as it is; every reset path sets it back to null.
        /// </summary>
        public void StartSelection()
        {
            _enabled.Value = true;
        }
        

        public void ConfirmSelection(Agent agent)
        {
            _confirmSelectionAction(agent, AgentToReplace);
            AgentToReplace = null;
            _enabled.Value = false;
        }

        /// <summary>
        /// Escape is claimed only while selection is active.
        /// </summary>
        public bool CanHandleEscape => _enabled.Value;
        public void HandleEscape() => CancelSelection();
    }
}
