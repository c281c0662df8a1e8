using System.Collections.Generic;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.UniRx;
using UnityEngine;

namespace RALVALOR.Core.Localization
{
    /// <summary>
    /// Durations in ticks, as the player reads them: in the game's days and hours.
    /// </summary>
    public static class TimespanLocalizationExtensions
    {
        private const int MinutesPerRound = 60 / Tick.RoundsPerHour;

        /// <summary>
        /// The whole days and hours of the duration ("2 days 3 hours"), or its hours and minutes ("51:30").
        /// </summary>
        public static string LocalizeTimespan(this int ticks, TimespanLocalizationMode mode = TimespanLocalizationMode.FullNoWeeks)
        {
            if (mode == TimespanLocalizationMode.HoursAndMinutes)
            {
                return $"{ticks / Tick.RoundsPerHour}:{ticks % Tick.RoundsPerHour * MinutesPerRound:00}";
            }

            int hours = Mathf.CeilToInt(ticks / (float)Tick.RoundsPerHour);
            var parts = new List<string>();
            if (hours >= Tick.HoursPerDay)
            {
                parts.Add(TimeUnit.Days.ToTimespanLocaKey().Format(new { Count = hours / Tick.HoursPerDay }));
            }

            if (hours % Tick.HoursPerDay > 0 || parts.Count == 0)
            {
                parts.Add(TimeUnit.Hours.ToTimespanLocaKey().Format(new { Count = hours % Tick.HoursPerDay }));
            }

            return string.Join(" ", parts);
        }

        public static string LocalizeTimespan(this float ticks, TimespanLocalizationMode mode = TimespanLocalizationMode.FullNoWeeks)
        {
            return Mathf.CeilToInt(ticks).LocalizeTimespan(mode);
        }
    }
}
