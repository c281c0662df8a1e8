/*
 * Tracks whether the agent-selection UI for a selected building is open and, optionally, which
 * assigned agent the chosen one should replace. Initialize keeps the building only when it is a
 * workers building and closes selection. StartAgentSelection or StartAgentReplacement opens it.
 * ConfirmSelection assigns the chosen agent and closes it, while CancelAgentSelection or
 * HandleEscape close it without assigning. Enabled publishes the open state to observers.
 */
using System;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Assignments;
using RALVALOR.Core.UI;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding
{
    public class AgentSelectionSubController : IUiElementEscapeKeyHandlingController
    {
        /// <summary>
        /// Single source of the open state: Enabled exposes it to the UI and CanHandleEscape reads
        /// its current value.
        /// </summary>
        private readonly IReactiveProperty<bool> _selectAgentEnabled = new ReactiveProperty<bool>();

        private IWorkersBuilding _building;
        
        public void Initialize(IBuilding building)
        {
            if (building is IWorkersBuilding workersBuilding)
            {
                _building = workersBuilding;
            }
            else
            {
                _building = null;
            }

            // Initializing for another building closes any selection that was open.
            _selectAgentEnabled.Value = false;
        }
        
        public IObservable<bool> Enabled => _selectAgentEnabled;
        public bool AgentIsReplaced => AgentToReplace != null;

        public Agent AgentToReplace { get; private set; }

        public void CancelAgentSelection()
        {
            AgentToReplace = null;
            _selectAgentEnabled.Value = false;
        }

        public void StartAgentReplacement(Agent agent)
        {
            AgentToReplace = agent;
            _selectAgentEnabled.Value = true;
        }

        /// <summary>
        /// Opens selection for a plain assignment; ConfirmSelection takes the AssignToBuilding
        /// branch when no replacement target is set.
        /// </summary>
        public void StartAgentSelection()
        {
            _selectAgentEnabled.Value = true;
        }

        public void ConfirmSelection(Agent agent)
        {
            // With a replacement target the chosen agent takes that agent's work assignment;
            // otherwise it is simply assigned to the building.
            if (AgentIsReplaced)
            {
                agent.AssignAndReplaceBuilding(_building, AgentToReplace, AgentBuildingAssignmentType.Work);
            }
            else
            {
                agent.AssignToBuilding(_building);
            }
            
            // Clearing the target before closing keeps a later plain selection from replacing the
            // earlier agent.
            AgentToReplace = null;
            _selectAgentEnabled.Value = false;
        }
        
        public UIElementId UIElementId => UIElementId.SelectAgent;
        /// <summary>
        /// Escape is claimed only while selection is open, and HandleEscape resets the same state
        /// as CancelAgentSelection.
        /// </summary>
        public bool CanHandleEscape => _selectAgentEnabled.Value;
        public void HandleEscape()
        {
            AgentToReplace = null;
            _selectAgentEnabled.Value = false;
        }
    }
}
