/*
 * Mirrors main-scene game state into the Fabric global switches and parameters that the music
 * reads. Zenject hands in eight services, and Initialize first writes neutral values to the
 * disaster, location and attack switches. It then subscribes to each service's change stream.
 * Every stream passes through SmartObserveOnMainThread before touching FabricEventManager, and
 * each subscription is handed to AddToScene. Fear, discontent and cohesion are rounded, scaled to
 * a fraction and deduplicated, so Fabric sees only real changes. Boolean states are written as the
 * strings "true" and "false".
 */
using System;
using System.Linq;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Cohesion;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Perks.Definitions;
using RALVALOR.Core.Models.Perks.Services;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Models.Tribe.Fear;
using RALVALOR.Core.Models.InnerConflict;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Audio.Music {
    public class MainSceneMusicManager : IInitializable {
        private readonly ISunlightService _sunlightService;
        private readonly ITribeFearService _tribeFearService;
        private readonly ITribeDiscontentService _tribeDiscontentService;
        private readonly IAgentStatsService _agentStatsService;
        private readonly IPerkService _perkService;
        private readonly IDisasterService _disasterService;
        private readonly ICohesionService _cohesionService;
        private readonly IInnerConflictService _innerConflictService;

        [Inject]
        public MainSceneMusicManager(
            ISunlightService sunlightService,
            ITribeFearService tribeFearService,
            ITribeDiscontentService tribeDiscontentService,
            IAgentStatsService agentStatsService,
            IPerkService perkService,
            IDisasterService disasterService,
            ICohesionService cohesionService,
            IInnerConflictService innerConflictService
        ) {
            _sunlightService = sunlightService;
            _tribeFearService = tribeFearService;
            _tribeDiscontentService = tribeDiscontentService;
            _agentStatsService = agentStatsService;
            _perkService = perkService;
            _disasterService = disasterService;
            _cohesionService = cohesionService;
            _innerConflictService = innerConflictService;
        }

        /// <summary>
        /// Defaults are written before any subscription exists, so values the streams deliver
        /// afterwards overwrite the defaults and never the other way round.
        /// </summary>
        public void Initialize() {
            // Reset global switches
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.locationThukSaplingField, "false");
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.isLocustSwarm, "false");
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.isDrought, "false");
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.isFlood, "false");
            // isUnderAttack holds a disaster type name or "None" rather than a boolean, matching
            // what the disaster subscription below writes.
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.isUnderAttack, "None");

            // Only this stream also goes through SynchronizeWithTick, before the main-thread step.
            _sunlightService.OnTimeOfDayChangedAsObservable()
                .SynchronizeWithTick()
                .SmartObserveOnMainThread()
                .Subscribe(timeOfDay => {
                    // The switch value is the enum member's name as produced by ToString.
                    FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.timeOfDay, timeOfDay.ToString());
                })
                .AddToScene();

            // A fear of 73.6 rounds to 74 and is sent as 0.74. A later 73.9 also yields 0.74 and
            // is dropped by DistinctUntilChanged.
            _tribeFearService.Fear
                .OnChangedAsObservable()
                .SmartObserveOnMainThread()
                .Select(fear => fear.Fear)
                .Select(Mathf.RoundToInt)
                .Select(value => value / 100f)
                .DistinctUntilChanged()
                .Subscribe(fear => {
                    FabricEventManager.SetGlobalParameter(FabricGlobalParameterName.rpmFear, fear);
                })
                .AddToScene();

            // Discontent gets the same rounding and division by 100 as fear, so changes that round
            // to the same integer never reach Fabric.
            _tribeDiscontentService.Discontent
                .OnChangedAsObservable()
                .SmartObserveOnMainThread()
                .Select(discontent => discontent.Discontent)
                .Select(Mathf.RoundToInt)
                .Select(value => value / 100f)
                .DistinctUntilChanged()
                .Subscribe(discontent => {
                    FabricEventManager.SetGlobalParameter(FabricGlobalParameterName.rpmDiscontent, discontent);
                })
                .AddToScene();

            // The raw count goes to Fabric unscaled. DistinctUntilChanged skips a repeat of the
            // same count.
            _agentStatsService.AgentsInDangerChangedAsObservable()
                .SmartObserveOnMainThread()
                .DistinctUntilChanged()
                .Subscribe(agentsInDanger => {
                    FabricEventManager.SetGlobalParameter(FabricGlobalParameterName.agentsInDanger, agentsInDanger);
                    // Any count above zero sets isHarvesting to "true", and zero gives "false".
                    var hasAgentsInDanger = agentsInDanger > 0 ? "true" : "false";
                    FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.isHarvesting, hasAgentsInDanger);
                })
                .AddToScene();

            // Rounds, then shifts and halves the range: -100 gives 0, 0 gives 0.5, 100 gives 1,
            // and -40 gives 60 / 200 = 0.3.
            _cohesionService
                .OnCohesionChangedAsObservable()
                .SmartObserveOnMainThread()
                .Select(Mathf.RoundToInt)
                .Select(value => (value + 100) / 200f)
                .DistinctUntilChanged()
                .Subscribe(cohesion => {
                    FabricEventManager.SetGlobalParameter(FabricGlobalParameterName.rpmCohesion, cohesion);
                })
                .AddToScene();

            _disasterService.OnDisasterStateChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(tuple => {
                    var (disasterType, isActive) = tuple;

                    // ToGlobalSwitchName may have no value for a disaster type. In that case only
                    // isUnderAttack changes.
                    var globalSwitchName = disasterType.ToGlobalSwitchName();

                    if (globalSwitchName.HasValue) {
                        FabricEventManager.SetGlobalSwitch(globalSwitchName.Value, isActive ? "true" : "false");
                    }
                    
                    // An active report writes the disaster type's name. Any inactive report writes
                    // "None", whatever type it concerns.
                    FabricEventManager.SetGlobalSwitch(
                        FabricGlobalSwitchName.isUnderAttack, 
                        isActive ? disasterType.ToString() : "None"
                    ); 
                })
                .AddToScene();

            // The Locus perk's state is written to the hasLocurPerk switch, named as it stands, as
            // "true" or "false".
            _perkService.OnStateChangedAsObservable(PerkType.Locus)
                .SmartObserveOnMainThread()
                .Subscribe(active => {
                    FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.hasLocurPerk, active ? "true" : "false");
                })
                .AddToScene();

            _perkService.OnStateChangedAsObservable(PerkType.Thuk)
                .SmartObserveOnMainThread()
                .Subscribe(active => {
                    FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.hasThukPerk, active ? "true" : "false");
                })
                .AddToScene();

            // The query passes both Active and Paused statuses, and the resulting bool is written
            // to innerConflictInProgress.
            _innerConflictService.OnAnyInnerConflictStatusHasStatusAsObservable(new[]{InnerConflictStatus.Active, InnerConflictStatus.Paused})
                .SmartObserveOnMainThread()
                .Subscribe(active => {
                    FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.innerConflictInProgress, active ? "true" : "false");
                })
                .AddToScene();
        }
    }
}
