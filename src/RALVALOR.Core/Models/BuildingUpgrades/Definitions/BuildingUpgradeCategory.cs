/*
 * The groups of the building upgrade tree, with the string-table key of each group's displayed
 * name.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    public enum BuildingUpgradeCategory
    {
        LumberCamp,
        HuntersHall
    }

    public static class BuildingUpgradeCategoryExtensions
    {
        public static LocaKey ToNameLocaKey(this BuildingUpgradeCategory value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"building-upgrade-category.{value}.name");
        }
    }
}
