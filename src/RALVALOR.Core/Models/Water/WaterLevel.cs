using System;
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

        /// <summary>
        /// How deep things standing in the water sink into it, in world units.
        /// </summary>
        public static float GetHeightOffset(this WaterLevel value)
        {
            return value switch
            {
                WaterLevel.None => 0f,
                WaterLevel.Shallow => 0.05f,
                WaterLevel.Low => 0.1f,
                WaterLevel.Medium => 0.15f,
                WaterLevel.High => 0.2f,
                WaterLevel.Underwater => 0.3f,
                _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
            };
        }
    }
}
