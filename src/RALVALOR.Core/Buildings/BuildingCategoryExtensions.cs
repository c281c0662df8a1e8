/*
 * Maps each building category to the localization key of its name in the Buildings table, keyed by
 * the member's name.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Buildings;

namespace RALVALOR.Core.Buildings
{
    public static class BuildingCategoryExtensions
    {
        public static LocaKey ToNameLocaKey(this BuildingCategory value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"building-category.{value}.name");
        }
    }
}
