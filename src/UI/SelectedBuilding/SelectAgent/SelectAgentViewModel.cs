/*
 * Supplies the agent-selection screen for one building: the candidate agents, the agent being
 * replaced and a back action. Choices and cancellation are handed to the
 * AgentSelectionSubController. The candidate list is an observable that is rebuilt whenever the
 * count of active agents or the building's worker collection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Assignments;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.Perks.Services;
using UniRx;

namespace RALVALOR.Game.UI.SelectedBuilding.SelectAgent
{
    [UsedImplicitly]
    public class SelectAgentViewModel
    {
        private readonly IAgentService _agentService;
        private readonly IPerkService _perkService;
        private readonly IBuilding _building;
        private readonly AgentSelectionSubController _agentSelectionSubController;

        public SelectAgentViewModel(
            IAgentService agentService,
            IPerkService perkService,
            IBuilding building,
            AgentSelectionSubController agentSelectionSubController)
        {
            _agentService = agentService;
            _perkService = perkService;
            _building = building;
            _agentSelectionSubController = agentSelectionSubController;
        }

        /// <summary>
        /// This cast has no type check. Reading SelectAgentRowViewModels for a building that is not
        /// an IWorkersBuilding throws InvalidCastException.
        /// </summary>
        private IWorkersBuilding WorkersBuilding => (IWorkersBuilding)_building;

        public void Back()
        {
            FabricEventManager.PostEvent(FabricEventName.PlayMenuClick);
            _agentSelectionSubController.CancelAgentSelection();
        }

        public bool AgentIsReplaced => _agentSelectionSubController.AgentIsReplaced;

        /// <summary>
        /// No callback is passed, so this row ignores clicks. A new instance is built on every
        /// read.
        /// </summary>
        public SelectAgentRowViewModel AgentToReplaceViewModel =>
            new(_perkService, _agentSelectionSubController.AgentToReplace);

        /// <summary>
        /// Each change signal maps to a lazy query. The query keeps the agents that the building
        /// accepts and reverses the active order. It then stable-sorts on IsPresent, so agents
        /// without an assignment (false) come first. Example: active [A, B, C] with only B assigned
        /// gives [C, B, A] after the reverse and [C, A, B] after the sort. Each enumeration creates
        /// new row models, and each row's click confirms its own agent.
        /// </summary>
        public IObservable<IEnumerable<SelectAgentRowViewModel>> SelectAgentRowViewModels => Observable
            .Merge(
                _agentService.ActiveAgents.ObserveCountChanged().Select(_ => Unit.Default),
                WorkersBuilding.Workers.OnChangedAsObservable().Select(_ => Unit.Default)
            )
            .Select(_ => _agentService.ActiveAgents
                .Where(agent => agent.CanBeAssignedToBuilding(_building))
                .Reverse()
                .OrderBy(agent => agent.AssignedBuilding.IsPresent)
                .Select(agent => new SelectAgentRowViewModel(_perkService, agent,
                    () => _agentSelectionSubController.ConfirmSelection(agent))
                )
            );
    }
}
