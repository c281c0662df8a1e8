using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// The parts of a day; an eclipse darkens the hours it falls on.
    /// </summary>
    public enum TimeOfDay
    {
        Dawn,
        Dusk,
        EclipsePenalty,
        Night,
        Noon,
        Normal
    }

    public static class TimeOfDayExtensions
    {
        /// <summary>
        /// How much the sun lights the tiles: not at all at night or in an eclipse.
        /// </summary>
        public static int ToLightIntensity(this TimeOfDay value)
        {
            return value is TimeOfDay.Night or TimeOfDay.EclipsePenalty ? 0 : 1;
        }

        public static bool HasLightIntensity(this TimeOfDay value)
        {
            return value.ToLightIntensity() > 0;
        }

        public static LocaKey ToNameLocaKey(this TimeOfDay value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"time-of-day.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this TimeOfDay value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"time-of-day.{value}.description");
        }
    }
}
