/*
 * Builds the localization key for an animal attribute modifier's name in the tooltips table, from
 * the name of the enum value.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Modifications.Modifiers
{
    public enum AnimalAttributeModifierId
    {

    }

    public static class AnimalAttributeModifierIdExtensions
    {
        public static LocaKey ToNameLocaKey(this AnimalAttributeModifierId value)
        {
            return new LocaKey(TableReferenceId.Tooltips, $"animal-attribute-modifier.{value}.name");
        }
    }
}
