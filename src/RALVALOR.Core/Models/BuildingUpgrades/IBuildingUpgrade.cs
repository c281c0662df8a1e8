using System;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    /// <summary>
    /// A node of the building upgrade tree, unlocked up to its number of times; the tribe pays its costs from the
    /// centre's account.
    /// </summary>
    public interface IBuildingUpgrade
    {
        IBuildingUpgradeDefinition Definition { get; }

        int TimesUnlocked { get; }

        bool IsUnlocked { get; }

        bool IsFullyUnlocked { get; }

        bool RequiresFulfilled { get; }

        bool TierFulfilled { get; }

        /// <summary>
        /// Not fully unlocked, its requirements and tier fulfilled and its costs in the centre's account.
        /// </summary>
        bool CanBeUnlocked { get; }

        /// <summary>
        /// The costs of the next unlock, with the cost modifications applied.
        /// </summary>
        Resources Costs { get; }

        IModifications CostsModifications { get; }

        IModifications CopperCostModifications { get; }

        IModifications ResearchPointsCostModifications { get; }

        IModifications UpgradeCostsPerUnlockedCategoryModifications { get; }

        IModifications UpgradeCostsPerUnlockedTierModifications { get; }

        int UnlockedCategoryCount { get; }

        int UnlockedTierCount { get; }

        /// <summary>
        /// Unlocks the upgrade once more; unless the conditions are ignored, only if it can be unlocked. The caller pays.
        /// </summary>
        void Unlock(bool ignoreConditions = true);

        /// <summary>
        /// This, now and after each change.
        /// </summary>
        IObservable<IBuildingUpgrade> OnChangedAsObservable();
    }
}
