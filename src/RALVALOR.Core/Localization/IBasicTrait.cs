using System;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Localization
{
    /// <summary>
    /// A basic trait of an agent: its value and the modifications that make it.
    /// </summary>
    public interface IBasicTrait
    {
        int Value { get; }

        IModifications Modifications { get; }

        /// <summary>
        /// The trait, now and on every change.
        /// </summary>
        IObservable<IBasicTrait> OnChangedAsObservable();
    }
}
