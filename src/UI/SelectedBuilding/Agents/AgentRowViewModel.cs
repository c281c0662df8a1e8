/*
 * Exposes one registered agent for display: its name and status, perk icon view models built
 * through the perk service, and close-button classes driven by the registration. A click on the
 * row runs the change callback only for auto-register slots. Unassigning requires both
 * manual-unregister flags.
 */
namespace RALVALOR.Game.UI.SelectedBuilding.Agents
{
    using System;
    using System.Collections.Generic;
    using Core.Audio.Fabric;
    using Core.Models.Agents;
    using Core.Models.Buildings.Registrations;
    using Core.Models.Perks.Services;
    using Core.Util.UniRx;
    using UI.Agents;
    using UI.Icons.Perks;
    using UniRx;

    public class AgentRowViewModel
    {
        private readonly IPerkService _perkService;
        private readonly Agent _agent;
        private readonly IRegistration<Agent> _registration;
        private readonly Action _changeAction;

        public AgentRowViewModel(
            IPerkService perkService, 
            Agent agent, 
            IRegistration<Agent> registration,
            Action changeAction)
        {
            _perkService = perkService;
            _agent = agent;
            _registration = registration;
            _changeAction = changeAction;
        }

        public string Name => _agent.Name;
        public IObservable<string> Status => _agent.GetStatus();

        public string UnregisterButtonClassName => _registration.CanManuallyUnregister ? "visible" : string.Empty;

        /// <summary>
        /// Emits a class name and flag pair on every registration change, with the flag true when
        /// manual unregistering is not possible at that moment.
        /// </summary>
        public IObservable<Tuple<string, bool>> UnregisterButtonInactiveClassName => _registration.OnChangedAsObservable()
            .Select(_ => Tuple.Create("inactive", !_registration.UnregisterManuallyPossible));

        public void ChangeRegistration()
        {
            // Rows whose registration is not auto-register ignore the click, with no sound and no
            // callback.
            if (_registration.IsAutoRegister)
            {
                FabricEventManager.PostEvent(FabricEventName.UiClick);
                _changeAction();
            }
        }
        
        public void Unassign()
        {
            // CanManuallyUnregister also drives the visible class and UnregisterManuallyPossible
            // drives the inactive class, so a hidden or inactive button does nothing when clicked.
            if (_registration.CanManuallyUnregister && _registration.UnregisterManuallyPossible)
            {
                FabricEventManager.PostEvent(FabricEventName.UnregisterExplorer);
                _agent.UnassignFromBuilding();
            }
        }

        public IObservable<IEnumerable<PerkIconViewModel>> PerkViewModels => _agent.GetPerkViewModels(_perkService);
    }
}
