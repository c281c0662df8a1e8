using System;
using System.Collections.Generic;
using RALVALOR.Core.Modifications;
using UniRx;

namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// The time of day follows the tick: a day has 24 hours of 20 ticks; dawn at 5 and 6 o'clock, noon at 12 and 13,
    /// dusk at 19 and 20, night from 21 to 4.
    /// </summary>
    public class SunlightService : ISunlightService
    {
        public const int TicksPerHour = 20;
        public const int HoursPerDay = 24;
        private const int SunriseHour = 5;
        private const int SunsetHour = 21;

        private readonly ReactiveProperty<TimeOfDay> _timeOfDay = new(TimeOfDay.Night);

        public TimeOfDay TimeOfDay => _timeOfDay.Value;

        public float SunAngleY { get; private set; }

        public IReadOnlyList<Modification> LightIntensityModifications =>
            throw new NotImplementedException("waits for: the modifiers of the light intensity (issue 12)");

        public TimeOfDay GetTimeOfDay(int hour)
        {
            return hour switch
            {
                < SunriseHour or >= SunsetHour => TimeOfDay.Night,
                5 or 6 => TimeOfDay.Dawn,
                12 or 13 => TimeOfDay.Noon,
                19 or 20 => TimeOfDay.Dusk,
                _ => TimeOfDay.Normal
            };
        }

        public IObservable<TimeOfDay> OnTimeOfDayChangedAsObservable()
        {
            return _timeOfDay;
        }

        /// <summary>
        /// The clock stands at the tick (with the fraction of the tick passed).
        /// </summary>
        public void SetTime(float round)
        {
            float hour = round / TicksPerHour % HoursPerDay;
            SunAngleY = Math.Clamp((hour - SunriseHour) / (SunsetHour - SunriseHour), 0f, 1f);
            _timeOfDay.Value = GetTimeOfDay((int)hour);
        }
    }
}
