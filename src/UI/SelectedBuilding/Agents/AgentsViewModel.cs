/*
 * Exposes the agents attached to a selected building as a title, counts and rows for the view,
 * using workers for worker buildings and beds for bed buildings. All data comes from the
 * building's registration, which is chosen by building type. Filled slots become agent rows whose
 * click starts replacing that agent, and free slots become empty rows whose click starts selecting
 * a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Assignments;
using RALVALOR.Core.Models.Buildings.Registrations;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.SelectedBuilding.Agents
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class AgentsViewModel
    {
        private readonly IPerkService _perkService;
        private readonly IBuilding _building;
        private readonly AgentSelectionSubController _agentSelectionSubController;


        public AgentsViewModel(
            IPerkService perkService,
            IBuilding building,
            AgentSelectionSubController agentSelectionSubController)
        {
            _perkService = perkService;
            _building = building;
            _agentSelectionSubController = agentSelectionSubController;
        }

        /// <summary>
        /// Worker buildings qualify only with nonzero worker capacity, bed buildings always
        /// qualify, and any other building never does. Check this first, because the members that
        /// use Registration throw for buildings that are neither kind.
        /// </summary>
        public bool HasAgents =>
            _building switch
            {
                IWorkersBuilding workersBuilding => workersBuilding.Workers.Capacity > 0,
                IBedsBuilding => true,
                _ => false
            };

        public string Title => Registration.Type.ToNameLocaKey().Localize();

        public IObservable<bool> Enabled => _building.Activatable.OnChangedAsObservable();

        public IObservable<string> Count => Registration.OnChangedAsObservable().Select(registration => $"{registration.Count}");

        public IObservable<string> Capacity => Registration.OnChangedAsObservable().Select(registration => $"{registration.Capacity}");

        /// <summary>
        /// Each registration change yields a deferred sequence, so enumerating it again creates new
        /// row view models.
        /// </summary>
        public IObservable<IEnumerable<AgentRowViewModel>> AgentRowViewModels => Registration
            .OnChangedAsObservable()
            .Select(
                registration => registration.Registrants.Select(
                    agent => new AgentRowViewModel(_perkService, agent, registration, () =>
                    {
                        _agentSelectionSubController.StartAgentReplacement(agent);
                    })));

        public IObservable<IEnumerable<AgentRowEmptyViewModel>> AgentRowEmptyViewModels
        {
            get
            {
                // This is decided once per property read. When the registration neither
                // auto-registers nor allows manual unregistering, no empty rows are offered at
                // all.
                if (!Registration.IsAutoRegister && !Registration.CanManuallyUnregister)
                {
                    return Observable.Return(Enumerable.Empty<AgentRowEmptyViewModel>());
                }

                return Registration
                    .OnChangedAsObservable()
                    .Select(
                        registration => Enumerable.Range(0, registration.CapacityLeft).Select(
                            _ => new AgentRowEmptyViewModel(registration.Type, _agentSelectionSubController.StartAgentSelection)));
            }
        }

        /// <summary>
        /// Picks the worker or bed registration by runtime type, and any other building throws
        /// ArgumentException.
        /// </summary>
        private IRegistration<RALVALOR.Core.Models.Agents.Agent> Registration => _building switch
        {
            IWorkersBuilding workersBuilding => workersBuilding.Workers,
            IBedsBuilding bedsBuilding => bedsBuilding.Beds,
            _ => throw new ArgumentException("building does not support agents")
        };
    }
}
