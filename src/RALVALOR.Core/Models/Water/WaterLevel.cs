using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Water
{
    public enum WaterLevel
    {
        None,
        Shallow,
        Low,
        Medium,
        High,
        Underwater
    }

    public static class WaterLevelExtensions
    {
        public static LocaKey ToNameLocaKey(this WaterLevel value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"water-level.{value}.name");
        }

        /// <summary>
        /// Whether the string table holds the text (the tables are the data of which WaterLevel values have one).
        /// </summary>
        public static bool HasDanger(this WaterLevel value)
        {
            return LocalizerInstanceHolder.Instance.Exists(value.ToDangerLocaKey());
        }

        public static LocaKey ToDangerLocaKey(this WaterLevel value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"water-level.{value}.danger");
        }
    }
}
