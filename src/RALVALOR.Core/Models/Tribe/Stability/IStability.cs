using System;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.Tribe.Stability
{
    /// <summary>
    /// How well the tribe holds together in a crisis, from -3 to 3; it raises or lowers the thresholds of panic and
    /// riot.
    /// </summary>
    public interface IStability : IInfluenceableValue
    {
        int Value { get; }

        bool ChangeCostsAgentLoss { get; set; }

        bool CanBeIncremented { get; }

        bool CanBeDecremented { get; }

        IModifications ValueModifications { get; }

        IModifications CannotBecomeNegativeModifications { get; }

        IModifications ChangeCostsAgentLossModifications { get; }

        void Increment();

        void Decrement();

        string LocalizeEffect();

        /// <summary>
        /// The stability now, then after each change.
        /// </summary>
        IObservable<IStability> OnChangedAsObservable();
    }
}
