using System;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Tribe.Fear
{
    /// <summary>
    /// How frightened the tribe is, from 0 to 100.
    /// </summary>
    public interface ITribeFear
    {
        float Fear { get; }

        /// <summary>
        /// The fear of the tribe before modifications: the average fear of its active members.
        /// </summary>
        float FearBase { get; }

        IModifications Modifications { get; }

        /// <summary>
        /// The fear now, then after each change.
        /// </summary>
        IObservable<ITribeFear> OnChangedAsObservable();
    }
}
