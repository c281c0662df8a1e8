/*
 * Makes one BuildingUpgrade for each definition, all sharing this service, its cost modifiers and
 * the centre's account, and refreshes every upgrade when that account or a tier changes.
 * OnUnlocked turns an upgrade's unlock count into one modification on its building type's work,
 * refreshes the other upgrades and tells subscribers. Saving stores each unlocked upgrade with its
 * count, and loading replays that many unlocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Persistence;
using UniRx;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public class BuildingUpgradeService : IBuildingUpgradeService, IPersistentService
    {
        private readonly BuildingsModifiers _buildingsModifiers;
        private readonly ITierService _tierService;
        private readonly List<BuildingUpgrade> _upgrades;
        /// <summary>
        /// Fires once for each OnUnlocked call and carries no data; subscribers re-read the
        /// upgrades.
        /// </summary>
        private readonly Subject<Unit> _upgradeChanged = new();

        public BuildingUpgradeService(IList<IBuildingUpgradeDefinition> definitions,
            IResourceAccountService resourceAccountService, BuildingsModifiers buildingsModifiers, ITierService tierService)
        {
            _buildingsModifiers = buildingsModifiers;
            _tierService = tierService;
            // CostsModifiers already exists here, because property initializers run before the
            // constructor body.
            _upgrades = definitions
                .Select(definition => new BuildingUpgrade(definition, this, CostsModifiers, resourceAccountService.Center))
                .ToList();
            // Only the tiers listed at construction are observed; any change in them or in the
            // centre's account refreshes all upgrades.
            resourceAccountService.Center.OnChangedAsObservable().AsUnitObservable()
                .Merge(tierService.Tiers.Select(tier => tier.OnChangedAsObservable().AsUnitObservable()).Merge())
                .Subscribe(_ => _upgrades.ForEach(upgrade => upgrade.Refresh()));
        }

        /// <summary>
        /// A new list on each call, so changing it leaves the service's upgrades as they are.
        /// </summary>
        public IList<IBuildingUpgrade> Upgrades => _upgrades.ToList<IBuildingUpgrade>();

        public BuildingUpgradeCostsModifiers CostsModifiers { get; } = new();

        /// <summary>
        /// Counts categories, not upgrades: two unlocked upgrades in one category and one in
        /// another give 2.
        /// </summary>
        public int UnlockedCategoryCount =>
            _upgrades.Where(upgrade => upgrade.IsUnlocked).Select(upgrade => upgrade.Definition.Category).Distinct().Count();

        public int UnlockedTierCount => _tierService.Tiers.Count(tier => tier.IsUnlocked);

        public bool IsUnlocked(BuildingUpgradeType type)
        {
            return _upgrades.Any(upgrade => upgrade.Definition.Type == type && upgrade.IsUnlocked);
        }

        public bool IsTierUnlocked(TierId tier)
        {
            return _tierService.Tiers.Any(unlocked => unlocked.Id == tier && unlocked.IsUnlocked);
        }

        /// <summary>
        /// The upgrade's modification of its building type's work now counts its unlocks.
        /// </summary>
        public void OnUnlocked(BuildingUpgrade upgrade)
        {
            IBuildingUpgradeDefinition definition = upgrade.Definition;
            // The old modification keyed by the upgrade type is removed and a new one is added, so
            // the value tracks the total count instead of adding up: with EffectValue 0.1, the
            // third unlock replaces 0.2 with 0.3. If the category has no modifications, nothing
            // changes.
            IModifications modifications = _buildingsModifiers.GetTaskModifiers(definition.EffectBuildingType)
                .Get(definition.EffectCategory);
            modifications?.Remove(definition.Type);
            modifications?.Add(new Modification(definition.Type, definition.Type.ToNameLocaKey(),
                definition.EffectValue * upgrade.TimesUnlocked));
            // Every upgrade is refreshed, since other upgrades read this unlock for their
            // requirements and for the unlocked-category count.
            _upgrades.ForEach(other => other.Refresh());
            _upgradeChanged.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnUpgradeChangedAsObservable()
        {
            return _upgradeChanged;
        }

        public void WriteTo(GameData gameData)
        {
            // Upgrades never unlocked are left out, and ReadFrom leaves them locked.
            gameData.buildings.upgrades = _upgrades.Where(upgrade => upgrade.IsUnlocked)
                .Select(upgrade => new BuildingsData.UpgradeEntry
                    { type = upgrade.Definition.Type, timesUnlocked = upgrade.TimesUnlocked })
                .ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            foreach (BuildingsData.UpgradeEntry entry in gameData.buildings.upgrades)
            {
                // Saved types with no matching definition are skipped.
                BuildingUpgrade upgrade = _upgrades.FirstOrDefault(upgrade => upgrade.Definition.Type == entry.type);
                if (upgrade == null)
                {
                    continue;
                }
                // Unlock runs with its conditions ignored, and the caller pays nothing here. A
                // saved count above what the upgrade allows stops at fully unlocked.
                while (upgrade.TimesUnlocked < entry.timesUnlocked && !upgrade.IsFullyUnlocked)
                {
                    upgrade.Unlock();
                }
            }
        }
    }
}
