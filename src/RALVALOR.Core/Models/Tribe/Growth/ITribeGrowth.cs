using System;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Tribe.Growth
{
    /// <summary>
    /// The growth of the tribe: it charges up each tick; when it is full and the tribe has room, a new member joins.
    /// </summary>
    public interface ITribeGrowth
    {
        IChargingValue Value { get; }

        /// <summary>
        /// What the tribe's discontent takes off the growth each tick.
        /// </summary>
        float PerTickDiscontentChange { get; }

        int AgentCount { get; }

        /// <summary>
        /// How many members the tribe has room for; int.MaxValue while there is no limit.
        /// </summary>
        int AgentCapacity { get; }

        int TheFireRadiusAboveOneEffectiveRadius { get; }

        IModifications GrowthModifications { get; }

        IModifications GrowthOffsetPerFireRadiusAboveOneModifications { get; }

        IModifications UnlimitedCapacityModifications { get; }

        /// <summary>
        /// The growth now, then after each change.
        /// </summary>
        IObservable<ITribeGrowth> OnChangedAObservable();
    }
}
