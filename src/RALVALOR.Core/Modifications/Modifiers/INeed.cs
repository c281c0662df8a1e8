using System;

namespace RALVALOR.Core.Modifications.Modifiers
{
    /// <summary>
    /// A need of an agent: its value and what changes how it grows and how it is satisfied.
    /// </summary>
    public interface INeed
    {
        bool Enabled { get; set; }

        IModifications NeedIncreaseModifications { get; }

        IModifications NeedSatisfactionModifications { get; }

        IBoolModifications IsFullySatisfiedModification { get; }

        /// <summary>
        /// The value now, then each new one.
        /// </summary>
        IObservable<int> OnValueChangedAsObservable();
    }
}
