using System;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Growth
{
    public class TribeGrowthService : ITribeGrowthService
    {
        /// <summary>
        /// The growth of a content tribe each tick: a new member every two days.
        /// </summary>
        public const float BaseGrowthPerTick = 100f / 960f;

        private readonly IAgentService _agentService;
        private readonly ITribeDiscontentService _discontentService;
        private readonly TribeGrowth _growth;

        public TribeGrowthService(IAgentService agentService, ITribeDiscontentService discontentService,
            TribeModifiers modifiers)
        {
            _agentService = agentService;
            _discontentService = discontentService;
            _growth = new TribeGrowth(agentService, modifiers);
            agentService.OnAgentCountChangedAsObservable().Subscribe(_ => _growth.Changed.OnNext(Unit.Default));
        }

        public ITribeGrowth Growth => _growth;

        /// <summary>
        /// How many members the tribe has room for (int.MaxValue: no limit).
        /// </summary>
        public int AgentCapacity
        {
            get => _growth.AgentCapacity;
            set
            {
                _growth.AgentCapacity = value;
                _growth.Changed.OnNext(Unit.Default);
            }
        }

        public void DoTick()
        {
            _growth.PerTickDiscontentChange = -BaseGrowthPerTick * _discontentService.Discontent.Discontent / 100f;
            _growth.ChargingValue.Change = BaseGrowthPerTick + _growth.PerTickDiscontentChange;
            _growth.ChargingValue.DoTick();
            if (_growth.ChargingValue.IsAtMax && _growth.AgentCount < _growth.AgentCapacity &&
                _agentService.ActiveAgents.Count > 0)
            {
                Agent parent = _agentService.ActiveAgents.TakeRandomOne();
                _agentService.SpawnAgent(parent.CurrentPosition, parent.QuadrantId);
                _agentService.Commit();
                _growth.ChargingValue.Reset();
            }

            _growth.Changed.OnNext(Unit.Default);
        }

        private class TribeGrowth : ITribeGrowth
        {
            private readonly IAgentService _agentService;

            public TribeGrowth(IAgentService agentService, TribeModifiers modifiers)
            {
                _agentService = agentService;
                GrowthModifications = modifiers.GrowthModifications;
                GrowthOffsetPerFireRadiusAboveOneModifications = modifiers.GrowthOffsetPerFireRadiusAboveOneModifications;
                UnlimitedCapacityModifications = modifiers.UnlimitedCapacityModifications;
            }

            public ChargingValue ChargingValue { get; } = new(0f, 100f, 1);

            public Subject<Unit> Changed { get; } = new();

            public IChargingValue Value => ChargingValue;

            public float PerTickDiscontentChange { get; set; }

            public int AgentCount => _agentService.AliveAgents.Count;

            public int AgentCapacity { get; set; } = int.MaxValue;

            public int TheFireRadiusAboveOneEffectiveRadius =>
                throw new NotImplementedException("waits for: the fire's radius (ITheFireService, issue 12)");

            public IModifications GrowthModifications { get; }

            public IModifications GrowthOffsetPerFireRadiusAboveOneModifications { get; }

            public IModifications UnlimitedCapacityModifications { get; }

            public IObservable<ITribeGrowth> OnChangedAObservable() =>
                Changed.Select(_ => (ITribeGrowth)this).StartWith(this);
        }
    }
}
