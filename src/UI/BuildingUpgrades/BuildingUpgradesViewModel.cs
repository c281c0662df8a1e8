/*
 * Prepares the window data. Upgrades are grouped into one category view model per category,
 * ordered by category key, and tiers are wrapped in their given order. All view models share the
 * given intents.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Tiers;
using RALVALOR.Core.UI;

namespace RALVALOR.Game.UI.BuildingUpgrades
{
    public class BuildingUpgradesViewModel
    {
        /// <summary>
        /// Both sizes are used only by CategoriesContainerWidth.
        /// </summary>
        private const float CategoryTotalMargin = 40f;
        private const float UpgradeWidth = 150f;

        public BuildingUpgradesViewModel(IList<IBuildingUpgrade> upgrades,
            IList<ITier> tiers,
            UnlockTierIntent unlockTierIntent,
            UnlockBuildingUpgradeIntent unlockBuildingUpgradeIntent)
        {
            Upgrades = upgrades
                .GroupBy(upgrade => upgrade.Definition.Category)
                .OrderBy(grouping => grouping.Key)
                .Select(grouping =>
                    new BuildingUpgradeCategoryViewModel(grouping.Key,
                        grouping.ToList(),
                        unlockBuildingUpgradeIntent)
                )
                .ToList();

            Tiers = tiers
                .Select(tier => new BuildingUpgradesTierViewModel(tier, unlockTierIntent))
                .ToList();
        }

        public string Title => UIElementId.BuildingUpgrades.ToNameLocaKey().Localize();

        public IList<BuildingUpgradeCategoryViewModel> Upgrades { get; }
        public IList<BuildingUpgradesTierViewModel> Tiers { get; }

        /// <summary>
        /// Each category takes 40 plus 150 per entry in its largest group; for example, largest
        /// groups of 3 and 2 give (40+450)+(40+300)=830. Max needs every category to have at least
        /// one group.
        /// </summary>
        public float CategoriesContainerWidth =>
            Upgrades.Select(category => CategoryTotalMargin + (category.Upgrades.Values.Max(value => value.Count) * UpgradeWidth))
                .Sum();
    }
}
