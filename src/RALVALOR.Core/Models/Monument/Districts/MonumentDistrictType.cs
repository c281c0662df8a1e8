using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Monument.Districts
{
    public enum MonumentDistrictType
    {
        Copper,
        Food,
        Relic,
        Stone,
        Wood
    }

    public static class MonumentDistrictTypeExtensions
    {
        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which MonumentDistrictType values have one).
        /// </summary>
        public static bool HasLoca(this MonumentDistrictType value)
        {
            return LocalizerInstanceHolder.Instance.Exists(value.ToNameLocaKey());
        }

        public static LocaKey ToNameLocaKey(this MonumentDistrictType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"monument-district.{value}.name");
        }
    }
}
