using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Modifications.Modifiers;
using UniRx;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public class BuildingUpgradeService : IBuildingUpgradeService
    {
        private readonly BuildingsModifiers _buildingsModifiers;
        private readonly List<BuildingUpgrade> _upgrades;
        private readonly HashSet<TierId> _unlockedTiers = new();
        private readonly Subject<Unit> _upgradeChanged = new();

        public BuildingUpgradeService(IList<IBuildingUpgradeDefinition> definitions,
            IResourceAccountService resourceAccountService, BuildingsModifiers buildingsModifiers)
        {
            _buildingsModifiers = buildingsModifiers;
            _upgrades = definitions
                .Select(definition => new BuildingUpgrade(definition, this, CostsModifiers, resourceAccountService.Center))
                .ToList();
            resourceAccountService.Center.OnChangedAsObservable(ResourceType.Influence)
                .Merge(resourceAccountService.Center.OnChangedAsObservable(ResourceType.ResearchPoints))
                .Merge(resourceAccountService.Center.OnChangedAsObservable(ResourceType.Copper))
                .Subscribe(_ => _upgrades.ForEach(upgrade => upgrade.Refresh()));
        }

        public IList<IBuildingUpgrade> Upgrades => _upgrades.ToList<IBuildingUpgrade>();

        public BuildingUpgradeCostsModifiers CostsModifiers { get; } = new();

        public int UnlockedCategoryCount =>
            _upgrades.Where(upgrade => upgrade.IsUnlocked).Select(upgrade => upgrade.Definition.Category).Distinct().Count();

        public int UnlockedTierCount => _unlockedTiers.Count;

        public bool IsUnlocked(BuildingUpgradeType type)
        {
            return _upgrades.Any(upgrade => upgrade.Definition.Type == type && upgrade.IsUnlocked);
        }

        public bool IsTierUnlocked(TierId tier)
        {
            return _unlockedTiers.Contains(tier);
        }

        /// <summary>
        /// A tier was unlocked: its upgrades may be unlocked now.
        /// </summary>
        public void OnTierUnlocked(TierId tier)
        {
            _unlockedTiers.Add(tier);
            _upgrades.ForEach(upgrade => upgrade.Refresh());
            _upgradeChanged.OnNext(Unit.Default);
        }

        /// <summary>
        /// The upgrade's modification of its building type's work now counts its unlocks.
        /// </summary>
        public void OnUnlocked(BuildingUpgrade upgrade)
        {
            IBuildingUpgradeDefinition definition = upgrade.Definition;
            IModifications modifications = WorkModifications(definition);
            modifications?.Remove(definition.Type);
            modifications?.Add(new Modification(definition.Type, definition.Type.ToNameLocaKey(),
                definition.EffectValue * upgrade.TimesUnlocked));
            _upgrades.ForEach(other => other.Refresh());
            _upgradeChanged.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnUpgradeChangedAsObservable()
        {
            return _upgradeChanged;
        }

        private IModifications WorkModifications(IBuildingUpgradeDefinition definition)
        {
            BuildingTaskModifiers modifiers = _buildingsModifiers.GetTaskModifiers(definition.EffectBuildingType);
            return definition.EffectCategory switch
            {
                ModifierCategoryId.Production => modifiers.ProductionOutcomeModifications,
                ModifierCategoryId.ProductionTime => modifiers.ProductionTimeModifications,
                ModifierCategoryId.Research => modifiers.ResearchPointsOutcomeModifications,
                _ => null
            };
        }
    }
}
