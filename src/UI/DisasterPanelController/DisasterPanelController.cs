/*
 * Shows or removes the disaster panel as disasters change state. Initialize subscribes to the
 * disaster service's state-change stream and keeps only the types in the panel set. It then moves
 * each event onto the main thread. A true flag creates the UI element, binds a new view model
 * carrying the disaster type and every injected service, and places the panel behind the heads-up
 * display. A false flag destroys the element. The binding's lifetime is tied to the UI document
 * game object and the subscription's to the controller.
 */
using System.Collections.Generic;
using RALVALOR.Core.AgentBehaviour.StopAgentInteractions;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Death;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.GlobalShouldKillLocustHivesControl;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.StayOutOfWater;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.DisasterPanelController
{
    public class DisasterPanelController : Controller, IInitializable
    {
        [Inject]
        private IDisasterService _disasterService;

        [Inject]
        private ILocustHiveService _locustHiveService;

        [Inject]
        private IGlobalShouldKillLocustHivesControlService _globalShouldKillLocustHivesControlService;

        [Inject]
        private IAgentStatsService _agentStatsService;

        [Inject]
        private IAgentService _agentService;

        [Inject]
        private IStayOutOfWaterService _stayOutOfWaterService;

        [Inject]
        private IDeathService _deathService;

        [Inject]
        private IEclipseRitualService _eclipseRitualService;

        [Inject]
        private IStopInteractionsService _stopInteractionsService;

        [Inject]
        private IMonumentService _monumentService;

        /// <summary>
        /// Lazy, so the z-index controller is resolved only on the first `.Value` read, which
        /// happens inside a true event.
        /// </summary>
        [Inject]
        private ILazyInject<IUIZIndexController> _uiZIndexController;

        /// <summary>
        /// Only these types are handled; state changes for any other type are filtered out before
        /// they can create or destroy anything. The set must stay in step with the cases in
        /// `DisasterPanelView.Bind`, which throws for any other type.
        /// </summary>
        private readonly ISet<DisasterType> _disasterTypesWithPanel;

        public DisasterPanelController()
        {
            _disasterTypesWithPanel = new HashSet<DisasterType>
            {
                DisasterType.Locust,
                DisasterType.Flood,
                DisasterType.Eclipse,
                DisasterType.Plague,
                DisasterType.Cataclysm
            };
        }

        public void Initialize()
        {
            // Item1 is used as the disaster type and Item2 as the on/off flag.
            _disasterService.OnDisasterStateChangedAsObservable()
                .Where(tuple => _disasterTypesWithPanel.Contains(tuple.Item1))
                .SmartObserveOnMainThread()
                .Subscribe(tuple =>
                {
                    // On a true flag the element is created before `Root` is read, because the
                    // bind works on the freshly created root.
                    if (tuple.Item2)
                    {
                        CreateUiElementInstance();
                        Root.As<DisasterPanelView>()
                            .Bind(new DisasterPanelViewModel(
                                tuple.Item1, 
                                _disasterService, 
                                _locustHiveService,
                                _globalShouldKillLocustHivesControlService, 
                                _agentStatsService, 
                                _agentService,
                                _stayOutOfWaterService,
                                _deathService,
                                _eclipseRitualService,
                                _stopInteractionsService,
                                _monumentService))
                            .AddTo(UIDocumentGameObject);
                        // Placed only after binding, so the root it repositions is the one just
                        // created.
                        _uiZIndexController.Value.PlaceBehindHeadsUpDisplay(Root);
                    }
                    else
                    {
                        // Runs for any type in the set, whatever type the current instance shows.
                        DestroyUiElementInstance();
                    }
                })
                .AddTo(this);
        }
    }
}
