using System;
using RALVALOR.Core.Models.Perks.Definitions;

namespace RALVALOR.Core.Models.StayOutOfWater
{
    /// <summary>
    /// The player's order to the tribe to stay out of the water.
    /// </summary>
    public interface IStayOutOfWaterService
    {
        StayOutOfWaterStatus Status { get; }

        /// <summary>
        /// The perk that gives the order.
        /// </summary>
        PerkType PerkType { get; }

        /// <summary>
        /// Gives or lifts the order.
        /// </summary>
        void Toggle();

        IObservable<(StayOutOfWaterStatus Status, StayOutOfWaterStatusChangeCause Cause)> OnStayOutOfWaterStatusChangedAsObservable();
    }
}
