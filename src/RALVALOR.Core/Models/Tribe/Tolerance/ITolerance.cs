using System;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Tribe.Tolerance
{
    /// <summary>
    /// How tolerant the members are of each other, from -3 to 3; it sets how their encounters go.
    /// </summary>
    public interface ITolerance : IInfluenceableValue
    {
        int Value { get; }

        bool ChangeCostsAgentLoss { get; set; }

        bool CanBeIncremented { get; }

        bool CanBeDecremented { get; }

        IModifications ValueModifications { get; }

        IModifications CannotBecomeNegativeModifications { get; }

        void Increment();

        void Decrement();

        string LocalizeEffect();

        /// <summary>
        /// The tolerance now, then after each change.
        /// </summary>
        IObservable<ITolerance> OnChangedAsObservable();
    }
}
