using System;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Water;

namespace RALVALOR.Core.Models.Death
{
    public interface IDeathService
    {
        /// <summary>
        /// Every this many ticks each member in the water may drown.
        /// </summary>
        int WaterDeathCheckIntervalInTicks { get; }

        /// <summary>
        /// The chance of a member in water of the level to drown at a check.
        /// </summary>
        float GetWaterProbability(WaterLevel waterLevel);

        void Kill(Agent agent, DeathType deathType);

        /// <summary>
        /// Each death as it appears: how, whom, where.
        /// </summary>
        IObservable<(DeathType DeathType, Agent Agent, Position Position)> OnDeathAppearedAsObservable();
    }
}
