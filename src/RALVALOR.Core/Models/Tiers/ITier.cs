using System;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.Tiers
{
    /// <summary>
    /// A tier of the building upgrades: its upgrades can be unlocked once the tier is.
    /// </summary>
    public interface ITier
    {
        TierId Id { get; }

        Resources CostsToUnlock { get; }

        bool IsUnlocked { get; }

        /// <summary>
        /// Locked, the tier before it (if any) unlocked, and its costs affordable.
        /// </summary>
        bool CanBeUnlocked { get; }

        void Unlock();

        /// <summary>
        /// The tier, now and on every change.
        /// </summary>
        IObservable<ITier> OnChangedAsObservable();
    }
}
