/*
 * Runs the run's scripted disasters from their definitions: each tick the running stage advances,
 * and once it is over the next stage starts or the disaster ends; a disaster begins only on its
 * exact start round and only while none runs. Starting a stage applies its effect (hives and
 * locust waves, raising or lowering water, conditions on members, the cataclysm's altar and
 * sacrifice), and ending lifts the conditions and removes the notification. Nothing is saved:
 * ReadFrom rebuilds the disaster and its stage from the saved round alone. The current stage lives
 * in a reactive property, where null means no disaster.
 */
using System;
using System.Linq;
using RALVALOR.Core.BehaviourTree;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Disasters.Definitions;
using RALVALOR.Core.Models.Disasters.Definitions.Cataclysm.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Eclipse.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Flood.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Locust.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Plague.Stages;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Locust.Selection;
using RALVALOR.Core.Models.Messages.Notifications;
using RALVALOR.Core.Models.Messages.Notifications.Definitions;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Randomness;
using UnityEngine;
using UniRx;

namespace RALVALOR.Core.Models.Disasters
{
    public class DisasterService : IDisasterService, ITimeDependent, IPersistentService
    {
        private readonly DisasterDefinitions _definitions;
        private readonly ILocustHiveService _locustHiveService;
        private readonly IWaterService _waterService;
        private readonly IAgentService _agentService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly INotificationService _notificationService;
        private readonly ISelectedLocustHiveService _selectedLocustHiveService;
        private readonly IResourceDeductionOverTimeService _resourceDeductionOverTimeService;
        private readonly IMonumentService _monumentService;
        private readonly ITileService _tileService;
        private readonly IWeatherService _weatherService;
        private readonly Subject<DisasterDefinition> _triggered = new();
        private readonly Subject<DisasterDefinition> _ended = new();
        /// <summary>
        /// (type, true) when a disaster begins, (type, false) when it ends.
        /// </summary>
        private readonly Subject<(DisasterType Type, bool IsActive)> _stateChanged = new();
        /// <summary>
        /// Null between disasters; the stage-changed stream filters those nulls out.
        /// </summary>
        private readonly ReactiveProperty<DisasterStage> _stage = new();
        private DisasterDefinition _disaster;
        /// <summary>
        /// Index of the current stage in _disaster.Stages.
        /// </summary>
        private int _stageIndex;
        private INotification _disasterNotification;
        /// <summary>
        /// Set while the hives notification is shown, so it is added only once and removed only
        /// once.
        /// </summary>
        private INotification _hivesNotification;
        /// <summary>
        /// The wave's food deduction, kept so that the end of the stage can stop it.
        /// </summary>
        private ResourceDeductionOverTime _locusts;

        public DisasterService(DisasterDefinitions definitions, ILocustHiveService locustHiveService, IWaterService waterService,
            IAgentService agentService, IResourceAccountService resourceAccountService, INotificationService notificationService,
            ISelectedLocustHiveService selectedLocustHiveService,
            IResourceDeductionOverTimeService resourceDeductionOverTimeService, IMonumentService monumentService,
            ITileService tileService, IWeatherService weatherService)
        {
            _definitions = definitions;
            _locustHiveService = locustHiveService;
            _waterService = waterService;
            _agentService = agentService;
            _resourceAccountService = resourceAccountService;
            _notificationService = notificationService;
            _selectedLocustHiveService = selectedLocustHiveService;
            _resourceDeductionOverTimeService = resourceDeductionOverTimeService;
            _monumentService = monumentService;
            _tileService = tileService;
            _weatherService = weatherService;
            // Removes the hives notification once the hive count reaches 0, whether or not a
            // disaster is still running.
            locustHiveService.OnCountChangedAsObservable()
                .Where(count => count == 0 && _hivesNotification != null)
                .Subscribe(_ =>
                {
                    _notificationService.Remove(_hivesNotification);
                    _hivesNotification = null;
                });
        }

        public Optional<DisasterType> CurrentDisaster =>
            _disaster == null ? Optional<DisasterType>.Empty : Optional.Of(_disaster.DisasterType);

        public Optional<IDisasterStage> CurrentStage => Optional<IDisasterStage>.Of(_stage.Value);

        /// <summary>
        /// Asks the definitions only, not the running state: any round from a disaster's start up
        /// to, but not including, its end.
        /// </summary>
        public Optional<DisasterType> GetDisasterAt(int round)
        {
            DisasterDefinition disaster = Find(round);
            return disaster == null ? Optional<DisasterType>.Empty : Optional.Of(disaster.DisasterType);
        }

        public IObservable<DisasterDefinition> OnDisasterTriggeredAsObservable()
        {
            return _triggered;
        }

        public IObservable<DisasterDefinition> OnDisasterEndedAsObservable()
        {
            return _ended;
        }

        public IObservable<(DisasterType Type, bool IsActive)> OnDisasterStateChangedAsObservable()
        {
            return _stateChanged;
        }

        /// <summary>
        /// The property replays its current value on subscribing; Skip(1) drops that replay to give
        /// only later changes.
        /// </summary>
        public IObservable<IDisasterStage> OnDisasterStageChangedAsObservable(bool startWithCurrentStage = true)
        {
            return (startWithCurrentStage ? _stage : _stage.Skip(1)).Where(stage => stage != null);
        }

        /// <summary>
        /// Advances the current disaster by a tick, goes to its next stage or ends it when its stage is over (which
        /// ends the locusts' deduction of a wave and their swarm), and starts the disaster that starts at the round.
        /// </summary>
        public void DoTick(Tick tick)
        {
            // The running disaster is advanced, and possibly ended, before new starts are checked,
            // so a disaster may begin in the same tick another ends.
            if (_disaster != null)
            {
                _stage.Value.Advance();
                if (_stage.Value.IsOver)
                {
                    // A wave's deduction and swarm end with the wave's stage, whatever stage comes
                    // next.
                    if (_locusts != null)
                    {
                        _resourceDeductionOverTimeService.Stop(_locusts);
                        _locusts = null;
                    }

                    // Only locust weather is stopped; any other weather keeps running.
                    if (_weatherService.Current == WeatherType.Locust)
                    {
                        _weatherService.Stop(true);
                    }

                    // With 3 stages, the end of index 2 ends the disaster instead of starting an
                    // index 3.
                    if (_stageIndex + 1 < _disaster.Stages.Count)
                    {
                        StartStage(_stageIndex + 1);
                    }
                    else
                    {
                        End();
                    }
                }
            }

            // Only an exact start round matches, so a definition whose start falls while another
            // disaster runs would not begin later.
            DisasterDefinition next = _definitions.Disasters.FirstOrDefault(definition => definition.StartRound == tick.Round);
            if (_disaster == null && next != null)
            {
                Begin(next);
                // StartStage applies the first stage's effect, unlike the stage ReadFrom sets.
                StartStage(0);
            }
        }

        /// <summary>
        /// Nothing to write: the current disaster and its stage follow from the round.
        /// </summary>
        public void WriteTo(GameData gameData)
        {
        }

        /// <summary>
        /// Takes up the disaster and stage the saved round is in, without doing again what its stages did.
        /// </summary>
        public void ReadFrom(GameData gameData)
        {
            // Find returns only a disaster whose range holds the round, so elapsed stays below the
            // sum of the stage durations and the loop ends inside the list.
            DisasterDefinition disaster = Find(gameData.tick.Round);
            if (disaster == null)
            {
                return;
            }

            int elapsed = gameData.tick.Round - disaster.StartRound;
            var index = 0;
            // With stages of 10 and 20 ticks and 15 elapsed: 15 ≥ 10 leaves 5, 5 < 20 stops, so
            // stage index 1 with 5 ticks elapsed. A stage of 0 ticks is always passed over here.
            while (elapsed >= disaster.Stages[index].DurationInTicks)
            {
                elapsed -= disaster.Stages[index++].DurationInTicks;
            }

            Begin(disaster);
            // SetStage rather than StartStage, so hives, water and conditions are not applied a
            // second time.
            SetStage(index, elapsed);
            // Shows the hives notification again if the hive service has hives at this point.
            NotifyHives();
        }

        private DisasterDefinition Find(int round)
        {
            // Start inclusive, end exclusive: start 100 with 30 ticks of stages covers rounds 100
            // to 129.
            return _definitions.Disasters.FirstOrDefault(definition => definition.StartRound <= round && round < definition.EndRound);
        }

        private void Begin(DisasterDefinition disaster)
        {
            _disaster = disaster;
            // Kept so that End can remove this notification.
            _disasterNotification = _notificationService.Add(NotificationId.DisasterTriggered, disaster.DisasterType);
            _triggered.OnNext(disaster);
            _stateChanged.OnNext((disaster.DisasterType, true));
        }

        private void SetStage(int index, int elapsedTicks)
        {
            _stageIndex = index;
            // Assigning a new stage pushes it to the stage subscribers at once.
            _stage.Value = new DisasterStage(_disaster.Stages[index], elapsedTicks);
        }

        private void StartStage(int index)
        {
            // The stage is set before its effect, so subscribers see the new stage before hives
            // spawn, water changes or members change condition.
            SetStage(index, 0);
            switch (_disaster.Stages[index])
            {
                case SpawnHivesLocustDisasterStageDefinition spawnHives:
                    _locustHiveService.SpawnHives(spawnHives.NumberOfHives, spawnHives.QuadrantId);
                    NotifyHives();
                    break;
                case WaveLocustDisasterStageDefinition wave:
                    // The loss is fixed at the stage's start: 200 food and 3 hives at 0.1 each
                    // give a fraction of 0.3 and a loss of 60, divided over the wave's ticks and
                    // multiplied by Tick.RoundsPerHour for the deduction's rate.
                    float loss = _resourceAccountService.Center.Amount(ResourceType.Food) *
                                 wave.CalculateFoodLossFraction(_locustHiveService.Count);
                    _locusts = _resourceDeductionOverTimeService.Start(QuadrantId.Center, ResourceType.Food,
                        ResourceDeductionReason.Locusts, loss / wave.DurationInTicks * Tick.RoundsPerHour);
                    // With no hives left the deduction still starts, at 0, but no swarm comes.
                    if (_locustHiveService.Count > 0)
                    {
                        // The swarm is as strong as the hives that leave with it.
                        _weatherService.Start(WeatherType.Locust, true, _locustHiveService.Count);
                    }

                    // Hives are cleared only after their count has set the loss and the swarm;
                    // clearing first would make both zero.
                    _locustHiveService.ClearAllHives();
                    break;
                case RaiseWaterLevelsFloodDisasterStageDefinition raise:
                    _waterService.RaiseWaterLevels(raise.Chance);
                    break;
                case LowerWaterLevelsFloodDisasterStageDefinition:
                    _waterService.LowerWaterLevels();
                    break;
                case InfectTribeDisasterStageDefinition infectTribe:
                    SetCondition(AgentCondition.Sick, infectTribe.RatioToInfect);
                    break;
                case ShockTribeEclipseDisasterStageDefinition shockTribe:
                    SetCondition(AgentCondition.InShock, shockTribe.RatioToShock);
                    break;
                case DriveInsaneCataclysmDisasterStageDefinition driveInsane:
                    BreakEarthOpen();
                    SetCondition(AgentCondition.Insane, driveInsane.RatioToDriveInsane);
                    // One random insane active member, possibly one who was insane before this
                    // stage.
                    Agent victim = _agentService.ActiveAgents.Where(agent => agent.HasCondition(AgentCondition.Insane)).TakeRandom(1).FirstOrDefault();
                    // Without an insane member or a monument there is no sacrifice.
                    if (victim != null && _monumentService.Monument.IsPresent)
                    {
                        _monumentService.Monument.Value.Sacrifice.Lead(victim);
                    }

                    break;
            }
        }

        /// <summary>
        /// The share of the active members that are not yet in the condition fall into it.
        /// </summary>
        private void SetCondition(AgentCondition condition, float ratio)
        {
            // The count is taken from all active members, e.g. a ratio of 0.3 of 10 members gives
            // 3; those already in the condition count toward the total but are not picked again.
            int count = Mathf.RoundToInt(ratio * _agentService.ActiveAgents.Count);
            foreach (Agent agent in _agentService.ActiveAgents.Where(agent => !agent.HasCondition(condition)).TakeRandom(count))
            {
                agent.SetCondition(condition, true);
            }
        }

        /// <summary>
        /// The first time, the earth breaks open beside the monument's altar, which stands from then on.
        /// </summary>
        private void BreakEarthOpen()
        {
            // The guard makes this happen once per altar; later cataclysm stages skip it.
            if (_monumentService.Monument.IsPresent && !_monumentService.Monument.Value.Altar.IsBuilt)
            {
                _monumentService.Monument.Value.Altar.Build();
                _tileService.PunchTiles(new[] { _monumentService.Monument.Value.Altar.HoleCenter });
            }
        }

        private void NotifyHives()
        {
            // Only one hives notification at a time; its action selects the next hive.
            if (_locustHiveService.Count > 0 && _hivesNotification == null)
            {
                _hivesNotification = _notificationService.Add(NotificationId.LocustHivesSpawned, _locustHiveService.Count,
                    _selectedLocustHiveService.SelectNext);
            }
        }

        /// <summary>
        /// Ends the current disaster and the condition it put members in: the plague's sickness, the eclipse's shock,
        /// the cataclysm's insanity (the members in shock or insane come to themselves and idle).
        /// </summary>
        private void End()
        {
            // The state is cleared before any event fires, so subscribers already see no current
            // disaster.
            DisasterDefinition disaster = _disaster;
            _disaster = null;
            _stage.Value = null;
            // Other disaster types map to null, so no member's condition is lifted for them.
            AgentCondition? condition = disaster.DisasterType switch
            {
                DisasterType.Plague => AgentCondition.Sick,
                DisasterType.Eclipse => AgentCondition.InShock,
                DisasterType.Cataclysm => AgentCondition.Insane,
                _ => null
            };
            // The null check sits inside the filter, so for a null condition no member matches and
            // the loop is skipped.
            foreach (Agent agent in _agentService.AliveAgents.Where(agent => condition != null && agent.HasCondition(condition.Value)))
            {
                agent.SetCondition(condition.Value, false);
                // Sick members keep their behaviour; those coming out of shock or insanity are set
                // back to idle.
                if (condition != AgentCondition.Sick)
                {
                    agent.ChangeBehaviourType(BehaviourType.Idle);
                }
            }

            // The notification goes before the events, and the state change fires before the ended
            // event.
            _notificationService.Remove(_disasterNotification);
            _stateChanged.OnNext((disaster.DisasterType, false));
            _ended.OnNext(disaster);
        }
    }
}
