/*
 * Each tick the service works out the growth's change from the balancing, the tribe's current
 * discontent and the modifications. It then advances the charging value and spawns one member when
 * the value is full and there is room. The nested TribeGrowth holds the charging value and reads
 * the member count, bed capacity and fire radius live from the agent and building services.
 * Subscribers hear of every tick and every change in the agent count, and only the charge is
 * saved.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Models.Tribe.Discontent;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Growth
{
    /// <summary>
    /// The growth charges up each tick by the balancing's growth, less a share of it as large as the tribe's
    /// discontent, plus the growth modifications and the offset for each step of the fire's radius above one
    /// (both per hour). When it is full and the tribe has room (a bed for each member, unless the capacity is
    /// unlimited), a new member joins next to a member and the growth starts again.
    /// </summary>
    public class TribeGrowthService : ITribeGrowthService, ITimeDependent, IPersistentService
    {
        private readonly IAgentService _agentService;
        private readonly ITribeDiscontentService _discontentService;
        private readonly TribeBalancing _balancing;
        private readonly TribeGrowth _growth;

        public TribeGrowthService(IAgentService agentService, ITribeDiscontentService discontentService,
            IBuildingService buildingService, TribeBalancing balancing, TribeModifiers modifiers)
        {
            _agentService = agentService;
            _discontentService = discontentService;
            _balancing = balancing;
            _growth = new TribeGrowth(agentService, buildingService, modifiers);
            // Agent count changes alter AgentCount, so they are published between ticks as well.
            agentService.OnAgentCountChangedAsObservable().Subscribe(_ => _growth.Changed.OnNext(Unit.Default));
        }

        public ITribeGrowth Growth => _growth;

        public void DoTick(Tick tick)
        {
            // The daily growth spread evenly over the ticks of a day.
            float baseGrowth = _balancing.GrowthPerDay / Tick.RoundsPerDay;
            // Discontent takes its share of the base: with a base of 2 per tick and discontent 25,
            // this is -0.5.
            _growth.PerTickDiscontentChange = -baseGrowth * _discontentService.Discontent.Discontent / 100f;
            // A fire radius of 3 counts as 2 steps, and each step adds the offset modifications
            // once.
            float modifications = _growth.GrowthModifications.Sum() + _growth.TheFireRadiusAboveOneEffectiveRadius *
                _growth.GrowthOffsetPerFireRadiusAboveOneModifications.Sum();
            // The modification sum is per hour, hence the division by ticks per hour.
            _growth.ChargingValue.Change = baseGrowth + _growth.PerTickDiscontentChange + modifications / Tick.RoundsPerHour;
            _growth.ChargingValue.DoTick();
            // When the value is full but there is no room, it is not reset, so a member joins on
            // the first tick with room while the value is still at max. The active-agent check
            // keeps TakeRandomOne off an empty list.
            if (_growth.ChargingValue.IsAtMax && _growth.AgentCount < _growth.AgentCapacity &&
                _agentService.ActiveAgents.Count > 0)
            {
                Agent parent = _agentService.ActiveAgentsSnapshot.TakeRandomOne();
                // The newcomer appears at a random active member's position and quadrant.
                _agentService.SpawnAgent(parent.CurrentPosition, parent.QuadrantId);
                _agentService.Commit();
                _growth.ChargingValue.Reset();
            }

            // Published every tick, whether or not anything changed.
            _growth.Changed.OnNext(Unit.Default);
        }

        public void WriteTo(GameData gameData)
        {
            gameData.tribe.growth = _growth.Value.Value;
        }

        public void ReadFrom(GameData gameData)
        {
            // Capacity, count and fire radius are read live, so the charge is the only value
            // restored.
            _growth.ChargingValue.Restore(gameData.tribe.growth);
        }

        private class TribeGrowth : ITribeGrowth
        {
            private readonly IAgentService _agentService;
            private readonly IBuildingService _buildingService;

            public TribeGrowth(IAgentService agentService, IBuildingService buildingService, TribeModifiers modifiers)
            {
                _agentService = agentService;
                _buildingService = buildingService;
                GrowthModifications = modifiers.GrowthModifications;
                GrowthOffsetPerFireRadiusAboveOneModifications = modifiers.GrowthOffsetPerFireRadiusAboveOneModifications;
                UnlimitedCapacityModifications = modifiers.UnlimitedCapacityModifications;
            }

            public ChargingValue ChargingValue { get; } = new(0f, 100f, 1);

            public Subject<Unit> Changed { get; } = new();

            public IChargingValue Value => ChargingValue;

            public float PerTickDiscontentChange { get; set; }

            public int AgentCount => _agentService.AliveAgents.Count;

            /// <summary>
            /// Any unlimited-capacity modification lifts the limit; otherwise the capacity is the
            /// sum of bed capacities over all bed buildings.
            /// </summary>
            public int AgentCapacity => UnlimitedCapacityModifications.Any()
                ? int.MaxValue
                : _buildingService.GetBuildingsOfType<IBedsBuilding>().Sum(building => building.Beds.Capacity);

            /// <summary>
            /// Uses the first fire found; with none, or with a radius of at most 1, the steps are
            /// 0.
            /// </summary>
            public int TheFireRadiusAboveOneEffectiveRadius =>
                Math.Max(0, (_buildingService.GetBuildingsOfType<TheFire>().FirstOrDefault()?.Light.EffectiveRadius ?? 0) - 1);

            public IModifications GrowthModifications { get; }

            public IModifications GrowthOffsetPerFireRadiusAboveOneModifications { get; }

            public IModifications UnlimitedCapacityModifications { get; }

            public IObservable<ITribeGrowth> OnChangedAObservable() =>
                Changed.Select(_ => (ITribeGrowth)this).StartWith(this);
        }
    }
}
