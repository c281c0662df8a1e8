using System;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Water;
using UniRx;

namespace RALVALOR.Core.Models.Death
{
    public class DeathService : IDeathService
    {
        private readonly Subject<(DeathType DeathType, Agent Agent, Position Position)> _deathAppeared = new();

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
    }
}
