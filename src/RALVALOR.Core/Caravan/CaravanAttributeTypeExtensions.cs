/*
 * Maps each caravan attribute to the localization key of its name in the GameUI table, keyed by
 * the member's name.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Caravan;

namespace RALVALOR.Core.Caravan
{
    public static class CaravanAttributeTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this CaravanAttributeType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"caravan-attribute.{value}.name");
        }
    }
}
