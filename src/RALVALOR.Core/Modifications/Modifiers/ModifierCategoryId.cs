/*
 * Names the categories of modifiers and builds the localization key for each category's name in
 * the tooltips table.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Modifications.Modifiers
{
    public enum ModifierCategoryId
    {
        FearReductionFromFoodProduction,
        IsFullySatisfied,
        NeedIncrease,
        NeedSatisfaction,
        Production,
        ProductionTime,
        Research
    }

    public static class ModifierCategoryIdExtensions
    {
        /// <summary>
        /// The enum member's name is part of the key, so NeedIncrease gives
        /// "modifier-category.NeedIncrease.name", and renaming a member changes its key.
        /// </summary>
        public static LocaKey ToNameLocaKey(this ModifierCategoryId value)
        {
            return new LocaKey(TableReferenceId.Tooltips, $"modifier-category.{value}.name");
        }
    }
}
