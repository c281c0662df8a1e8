using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Light
{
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
