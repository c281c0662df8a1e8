/*
 * Groups one category's upgrades by tier for BuildingUpgradeCategoryView. The constructor wraps
 * each upgrade in a BuildingUpgradeViewModel and files it under its definition's tier. The
 * properties give the localized title and a CSS class built the same way as the view's tier
 * classes.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.BuildingUpgrades.Definitions;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.Util;
using RALVALOR.Game.UI.Dialogs;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class BuildingUpgradeCategoryViewModel
    {
        private readonly BuildingUpgradeCategory _category;
        
        public BuildingUpgradeCategoryViewModel(
            BuildingUpgradeCategory category, 
            IList<IBuildingUpgrade> upgrades,
            UnlockBuildingUpgradeIntent unlockBuildingUpgradeIntent)
        {
            _category = category;
            // Every TierId value gets a key, even with no matching upgrades, so the view still
            // draws an empty container for that tier. Within a tier, upgrades keep the order of
            // the input list.
            Upgrades = Enums
                .GetValues<TierId>()
                .ToDictionary<TierId, TierId, IList<BuildingUpgradeViewModel>>(
                    tier => tier, 
                    tier => upgrades.Where(upgrade => upgrade.Definition.Tier == tier)
                    .Select(upgrade => new BuildingUpgradeViewModel(upgrade, unlockBuildingUpgradeIntent))
                    .ToList()
                );
        }

        /// <summary>
        /// Localized on each read, so it uses whatever language is active when Bind runs.
        /// </summary>
        public string Title => _category.ToNameLocaKey().Localize();

        public string CategoryClassName => $"category-{_category.ToKebabCase(true)}";

        public Dictionary<TierId, IList<BuildingUpgradeViewModel>> Upgrades { get; }
    }
}
