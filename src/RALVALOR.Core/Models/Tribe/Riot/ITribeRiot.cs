using System;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Tribe.Riot
{
    /// <summary>
    /// The riot that the tribe's discontent charges up.
    /// </summary>
    public interface ITribeRiot
    {
        IChargingValue Value { get; }

        IModifications ThresholdModifications { get; }

        IModifications PositiveChangeModifications { get; }

        IModifications NegativeChangeModifications { get; }

        /// <summary>
        /// The riot now, then after each change.
        /// </summary>
        IObservable<ITribeRiot> OnChangedAsObservable();

        /// <summary>
        /// Each time a riot breaks out.
        /// </summary>
        IObservable<Unit> OnOutbreakAsObservable();
    }
}
