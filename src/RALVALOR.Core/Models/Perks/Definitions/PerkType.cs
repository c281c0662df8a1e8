using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Perks.Definitions
{
    public enum PerkType
    {
        Bookworm,
        Brawling,
        Hyperactive,
        Locus,
        Thuk,
        NightHorn,
        StayOutOfWater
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

        public static LocaKey ToEffectLocaKey(this PerkType value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"perk.{value}.effect");
        }

        /// <summary>
        /// When the perk acts, for the perks whose timing the string table names.
        /// </summary>
        public static LocaKey ToTimingLocaKey(this PerkType value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"perk.{value}.timing");
        }

        /// <summary>
        /// The style-sheet class of the perk's icon.
        /// </summary>
        public static string ToUssClassName(this PerkType value)
        {
            return value.ToKebabCase();
        }
    }
}
