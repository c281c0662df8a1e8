using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Attributes
{
    public enum BasicTraitType
    {

    }

    public static class BasicTraitTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this BasicTraitType value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"basic-trait.{value}.name");
        }
    }
}
