using System;
using RALVALOR.Core.Models.ChangingValue;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Tribe.Panic
{
    /// <summary>
    /// The panic that the tribe's fear charges up.
    /// </summary>
    public interface ITribePanic
    {
        IChargingValue Value { get; }

        IModifications ThresholdModifications { get; }

        /// <summary>
        /// The panic now, then after each change.
        /// </summary>
        IObservable<ITribePanic> OnChangedAsObservable();
    }
}
