using RALVALOR.Core.Time;
using RALVALOR.Core.Util.UniRx;

namespace RALVALOR.Core.Util
{
    /// <summary>
    /// Durations in ticks, as the player reads them: in the game's days and hours.
    /// </summary>
    public static class TimeLocalisationExtensions
    {
        /// <summary>
        /// The duration in one unit, short and not rounded: whole days as days ("3d"), else hours ("1.5h").
        /// </summary>
        public static string LocalizeExact(this int ticks)
        {
            return ticks % Tick.RoundsPerDay == 0 && ticks > 0
                ? TimeUnit.Days.ToTimespanShortLocaKey().Format(new { Count = ticks / Tick.RoundsPerDay })
                : TimeUnit.Hours.ToTimespanShortLocaKey().Format(new { Count = (ticks / (float)Tick.RoundsPerHour).ToString("0.##") });
        }
    }
}
