using System;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Disasters.Definitions;
using RALVALOR.Core.Models.Disasters.Definitions.Flood.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Locust.Stages;
using RALVALOR.Core.Models.Disasters.Definitions.Plague.Stages;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Disasters
{
    public class DisasterService : IDisasterService
    {
        private readonly DisasterDefinitions _definitions;
        private readonly ILocustHiveService _locustHiveService;
        private readonly IWaterService _waterService;
        private readonly IAgentService _agentService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly Subject<DisasterDefinition> _triggered = new();
        private readonly Subject<DisasterDefinition> _ended = new();
        private readonly Subject<(DisasterType Type, bool IsActive)> _stateChanged = new();
        private readonly ReactiveProperty<DisasterStage> _stage = new();
        private DisasterDefinition _disaster;
        private int _stageIndex;

        public DisasterService(DisasterDefinitions definitions, ILocustHiveService locustHiveService, IWaterService waterService,
            IAgentService agentService, IResourceAccountService resourceAccountService)
        {
            _definitions = definitions;
            _locustHiveService = locustHiveService;
            _waterService = waterService;
            _agentService = agentService;
            _resourceAccountService = resourceAccountService;
        }

        public Optional<DisasterType> CurrentDisaster =>
            _disaster == null ? Optional<DisasterType>.Empty : Optional.Of(_disaster.DisasterType);

        public Optional<IDisasterStage> CurrentStage => Optional<IDisasterStage>.Of(_stage.Value);

        public Optional<DisasterType> GetDisasterAt(int round)
        {
            DisasterDefinition disaster = _definitions.Disasters.FirstOrDefault(definition => definition.StartRound <= round && round < definition.EndRound);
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

        public IObservable<IDisasterStage> OnDisasterStageChangedAsObservable(bool startWithCurrentStage = true)
        {
            return (startWithCurrentStage ? _stage : _stage.Skip(1)).Where(stage => stage != null);
        }

        /// <summary>
        /// Advances the current disaster by a tick, goes to its next stage or ends it when its stage is over, and
        /// starts the disaster that starts at the round.
        /// </summary>
        public void DoTick(int round)
        {
            if (_disaster != null)
            {
                _stage.Value.Advance();
                if (_stage.Value.IsOver)
                {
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

            DisasterDefinition next = _definitions.Disasters.FirstOrDefault(definition => definition.StartRound == round);
            if (_disaster == null && next != null)
            {
                _disaster = next;
                _triggered.OnNext(next);
                _stateChanged.OnNext((next.DisasterType, true));
                StartStage(0);
            }
        }

        private void StartStage(int index)
        {
            _stageIndex = index;
            DisasterStageDefinition definition = _disaster.Stages[index];
            _stage.Value = new DisasterStage(definition);
            switch (definition)
            {
                case SpawnHivesLocustDisasterStageDefinition spawnHives:
                    _locustHiveService.SpawnHives(spawnHives.NumberOfHives, spawnHives.QuadrantId);
                    break;
                case WaveLocustDisasterStageDefinition wave:
                    LoseFood(wave.CalculateFoodLossFraction(_locustHiveService.Count));
                    _locustHiveService.ClearAllHives();
                    break;
                case IWaterLevelChangingDisasterStageDefinition waterLevelChanging:
                    ChangeWaterLevels(waterLevelChanging.HighestWaterLevel);
                    break;
                case InfectTribeDisasterStageDefinition infectTribe:
                    Infect(infectTribe.RatioToInfect);
                    break;
            }
        }

        private void End()
        {
            DisasterDefinition disaster = _disaster;
            _disaster = null;
            _stage.Value = null;
            _stateChanged.OnNext((disaster.DisasterType, false));
            _ended.OnNext(disaster);
        }

        private void LoseFood(float fraction)
        {
            throw new NotImplementedException("waits for: IResourceAccountService's food amount and removal (issue 12)");
        }

        private void ChangeWaterLevels(WaterLevel highestWaterLevel)
        {
            throw new NotImplementedException("waits for: IWaterService raising and lowering the water to a level (issue 10)");
        }

        private void Infect(float ratioToInfect)
        {
            throw new NotImplementedException("waits for: IAgentService's active agents falling sick (issue 11)");
        }
    }
}
