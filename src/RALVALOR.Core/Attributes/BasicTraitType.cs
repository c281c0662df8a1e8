/*
 * Lists the three basic personality traits; each one's name key in the character sheet table
 * embeds the enum member's name.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Attributes
{
    /// <summary>
    /// The traits of a member's personality.
    /// </summary>
    public enum BasicTraitType
    {
        Bravery,
        Diligence,
        Sociability
    }

    public static class BasicTraitTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this BasicTraitType value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"basic-trait.{value}.name");
        }
    }
}
