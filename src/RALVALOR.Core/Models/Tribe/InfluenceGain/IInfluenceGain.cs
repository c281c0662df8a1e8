using System;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Tribe.InfluenceGain
{
    /// <summary>
    /// The influence the tribe gains a day: a base amount, and more the longer it has been since the last riot.
    /// </summary>
    public interface IInfluenceGain
    {
        float Increase { get; }

        float BaseIncrease { get; }

        float TimeSinceLastRiotIncreaseOffset { get; }

        IModifications Modifications { get; }

        /// <summary>
        /// The gain now, then after each change.
        /// </summary>
        IObservable<IInfluenceGain> OnChangedAsObservable();
    }
}
