using System;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Time;
using UniRx;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core.Models.Death
{
    /// <summary>
    /// Every check interval, each member standing in water drowns with the chance of its level. A member standing in
    /// water is in the water, one in water it may drown in is in danger.
    /// </summary>
    public class DeathService : IDeathService, ITimeDependent
    {
        private readonly Subject<(DeathType DeathType, Agent Agent, Position Position)> _deathAppeared = new();
        private readonly IAgentService _agentService;
        private readonly ITileService _tileService;

        public DeathService(IAgentService agentService, ITileService tileService)
        {
            _agentService = agentService;
            _tileService = tileService;
        }

        public int WaterDeathCheckIntervalInTicks => 60;

        /// <summary>
        /// The deeper the water, the likelier to drown: none in shallow water, half the members under water.
        /// </summary>
        public float GetWaterProbability(WaterLevel waterLevel)
        {
            return waterLevel switch
            {
                WaterLevel.Medium => 0.1f,
                WaterLevel.Underwater => 0.5f,
                _ => 0f
            };
        }

        /// <summary>
        /// The death appears where the member is, then the member dies and leaves the tribe.
        /// </summary>
        public void Kill(Agent agent, DeathType deathType)
        {
            _deathAppeared.OnNext((deathType, agent, agent.CurrentPosition));
            agent.Die();
        }

        public IObservable<(DeathType DeathType, Agent Agent, Position Position)> OnDeathAppearedAsObservable() =>
            _deathAppeared;

        public void DoTick(Tick tick)
        {
            foreach (Agent agent in _agentService.ActiveAgentsSnapshot)
            {
                WaterLevel level = _tileService.Exists(agent.CurrentPosition)
                    ? _tileService.Get(agent.CurrentPosition).TileWater.WaterLevel
                    : WaterLevel.None;
                agent.SetCondition(AgentCondition.InWater, level > WaterLevel.None);
                agent.SetCondition(AgentCondition.InDanger, GetWaterProbability(level) > 0f);
                if (tick.Round % WaterDeathCheckIntervalInTicks == 0 &&
                    Random.Range(0f, 1f) < GetWaterProbability(level))
                {
                    Kill(agent, DeathType.Water);
                }
            }
        }
    }
}
