/*
 * One node of the building upgrade tree, counting how often it has been unlocked and working out
 * the cost of the next unlock. Unlock state of other nodes, tier unlocks and the counts of
 * unlocked categories and tiers come from the shared BuildingUpgradeService. That service is told
 * after each unlock. Costs are the defined costs scaled by the summed modifiers, with copper and
 * research points adjusted further. Observers get the upgrade at once and again after each unlock
 * or Refresh.
 */
using System;
using System.Linq;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public class BuildingUpgrade : IBuildingUpgrade
    {
        /// <summary>
        /// Shared by all upgrades; it answers for other nodes and tiers and is notified of each
        /// unlock.
        /// </summary>
        private readonly BuildingUpgradeService _service;
        private readonly BuildingUpgradeCostsModifiers _costsModifiers;
        /// <summary>
        /// The account that CanBeUnlocked checks the costs against; nothing here deducts from it.
        /// </summary>
        private readonly IResourceStorage _center;
        private readonly Subject<IBuildingUpgrade> _changed = new();

        public BuildingUpgrade(IBuildingUpgradeDefinition definition, BuildingUpgradeService service,
            BuildingUpgradeCostsModifiers costsModifiers, IResourceStorage center)
        {
            Definition = definition;
            _service = service;
            _costsModifiers = costsModifiers;
            _center = center;
        }

        public IBuildingUpgradeDefinition Definition { get; }

        public int TimesUnlocked { get; private set; }

        public bool IsUnlocked => TimesUnlocked > 0;

        /// <summary>
        /// Uses &gt;=, so a node with TimesUnlockable 0 counts as fully unlocked from the start.
        /// </summary>
        public bool IsFullyUnlocked => TimesUnlocked >= Definition.TimesUnlockable;

        /// <summary>
        /// A node with no requirements is fulfilled, since All is true on an empty list.
        /// </summary>
        public bool RequiresFulfilled => Definition.Requires.All(_service.IsUnlocked);

        public bool TierFulfilled => _service.IsTierUnlocked(Definition.Tier);

        public bool CanBeUnlocked => !IsFullyUnlocked && RequiresFulfilled && TierFulfilled && _center.Has(Costs);

        /// <summary>
        /// The defined costs raised by the cost modifications, those per unlocked category and tier counted once for
        /// each of them; the copper and the research points are raised by their own modifications besides.
        /// </summary>
        public Resources Costs
        {
            get
            {
                // The factor is 1 + general sum + per-category sum × unlocked categories +
                // per-tier sum × unlocked tiers. For example, 0.1 + 0.05 × 2 + 0 × 1 gives 1.2.
                // Costs grow as other categories and tiers are unlocked, which is why Refresh
                // exists.
                Resources costs = Definition.Costs.Multiply(1 + CostsModifications.Sum() +
                                                            UpgradeCostsPerUnlockedCategoryModifications.Sum() * UnlockedCategoryCount +
                                                            UpgradeCostsPerUnlockedTierModifications.Sum() * UnlockedTierCount);
                // Copper and research points are adjusted separately after the general factor,
                // each only if the costs already contain it.
                return Raise(Raise(costs, ResourceType.Copper, CopperCostModifications),
                    ResourceType.ResearchPoints, ResearchPointsCostModifications);
            }
        }

        public IModifications CostsModifications => _costsModifiers.CostsModifications;

        public IModifications CopperCostModifications => _costsModifiers.CopperCostModifications;

        public IModifications ResearchPointsCostModifications => _costsModifiers.ResearchPointsCostModifications;

        public IModifications UpgradeCostsPerUnlockedCategoryModifications =>
            _costsModifiers.UpgradeCostsPerUnlockedCategoryModifications;

        public IModifications UpgradeCostsPerUnlockedTierModifications =>
            _costsModifiers.UpgradeCostsPerUnlockedTierModifications;

        public int UnlockedCategoryCount => _service.UnlockedCategoryCount;

        public int UnlockedTierCount => _service.UnlockedTierCount;

        /// <summary>
        /// With the default true, any node that is not fully unlocked goes up by one; costs are
        /// never deducted here. The count rises before the service is notified, so the service sees
        /// the new value, and subscribers are told last.
        /// </summary>
        public void Unlock(bool ignoreConditions = true)
        {
            if (IsFullyUnlocked || !(ignoreConditions || CanBeUnlocked))
            {
                return;
            }

            TimesUnlocked++;
            _service.OnUnlocked(this);
            _changed.OnNext(this);
        }

        private static Resources Raise(Resources costs, ResourceType type, IModifications modifications)
        {
            float amount = costs.Amount(type);
            // Types with no positive amount are returned unchanged, so a modification never adds
            // copper or research points to an upgrade that costs none.
            return amount > 0 ? costs.With(type, amount * modifications.Sum()) : costs;
        }

        /// <summary>
        /// Something the upgrade depends on changed.
        /// </summary>
        public void Refresh()
        {
            // Emits without any state change, so views re-read values derived from other nodes,
            // such as Costs and CanBeUnlocked.
            _changed.OnNext(this);
        }

        public IObservable<IBuildingUpgrade> OnChangedAsObservable()
        {
            // StartWith gives each subscriber the current upgrade immediately.
            return _changed.StartWith(this);
        }
    }
}
