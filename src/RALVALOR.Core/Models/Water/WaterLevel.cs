using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Water
{
    /// <summary>
    /// How high water stands on a tile. The views name the lowest and the highest level in several ways.
    /// </summary>
    public enum WaterLevel
    {
        None,
        Low,
        Medium,
        High,

        Shallow = Low,
        Underwater = High
    }

    public static class WaterLevelExtensions
    {
        public static LocaKey ToNameLocaKey(this WaterLevel value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"water-level.{Name(value)}.name");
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
            return new LocaKey(TableReferenceId.GameUI, $"water-level.{Name(value)}.danger");
        }

        /// <summary>
        /// The level's danger text: orange where water stands, red where it is deep enough to go under.
        /// </summary>
        public static string ColorizeDanger(this WaterLevel value, string text)
        {
            return value >= WaterLevel.Underwater ? text.ToRed() : value > WaterLevel.None ? text.ToOrange() : text;
        }

        /// <summary>
        /// How deep things standing in the water sink into it, in world units.
        /// </summary>
        public static float GetHeightOffset(this WaterLevel value)
        {
            return value switch
            {
                WaterLevel.None => 0f,
                WaterLevel.Low => 0.05f,
                WaterLevel.Medium => 0.1f,
                WaterLevel.High => 0.2f,
                _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
            };
        }

        /// <summary>
        /// Whether the decorations of a tile stick out of the water.
        /// </summary>
        public static bool ShouldShowDecoration(this WaterLevel value)
        {
            return value < WaterLevel.Underwater;
        }

        /// <summary>
        /// Whether the smoke and fire of a building go out in the water.
        /// </summary>
        public static bool ShouldDisableEmissions(this WaterLevel value)
        {
            return value >= WaterLevel.Underwater;
        }

        private static string Name(WaterLevel value)
        {
            return value switch
            {
                WaterLevel.Low => nameof(WaterLevel.Low),
                WaterLevel.High => nameof(WaterLevel.High),
                _ => value.ToString()
            };
        }
    }
}
