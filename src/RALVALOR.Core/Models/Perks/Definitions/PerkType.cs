using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Perks.Definitions
{
    public enum PerkType
    {
        Bookworm,
        Brawling,
        Hyperactive,
        Locus,
        Thuk
    }

    public static class PerkTypeExtensions
    {
        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which PerkType values have one).
        /// </summary>
        public static bool HasLoca(this PerkType value)
        {
            return LocalizerInstanceHolder.Instance.Exists(value.ToNameLocaKey());
        }

        public static LocaKey ToNameLocaKey(this PerkType value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"perk.{value}.name");
        }
    }
}
