/*
 * Derives the time of day from the tick's hour, replacing it with EclipsePenalty while the current
 * disaster is a present eclipse. It keeps the value in a ReactiveProperty, so subscribers get the
 * current value at once and then each distinct change. It also maps the hour onto the sun's arc
 * for SunAngleY.
 */
using System;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Modifications;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Light
{
    /// <summary>
    /// The time of day follows the tick: dawn at 5 and 6 o'clock, noon at 12 and 13, dusk at 19 and 20, night from 21
    /// to 4. While an eclipse lasts, it darkens every hour.
    /// </summary>
    public class SunlightService : ISunlightService, ITimeDependent
    {
        private const int SunriseHour = 5;
        private const int SunsetHour = 21;

        private readonly ReactiveProperty<TimeOfDay> _timeOfDay;
        private readonly ITickService _tickService;
        private readonly IDisasterService _disasterService;

        public SunlightService(ITickService tickService, IDisasterService disasterService)
        {
            _tickService = tickService;
            _disasterService = disasterService;
            // The first value comes from the hour alone; the eclipse check only runs from the
            // first DoTick.
            _timeOfDay = new ReactiveProperty<TimeOfDay>(GetTimeOfDay(tickService.Tick.Hours));
        }

        public TimeOfDay TimeOfDay => _timeOfDay.Value;

        /// <summary>
        /// At 13 o'clock this gives (13 - 5) / (21 - 5) = 0.5; before 5 it clamps to 0, and from 21
        /// on to 1.
        /// </summary>
        public float SunAngleY =>
            Math.Clamp((_tickService.Tick.RoundWithFraction / Tick.RoundsPerHour % Tick.HoursPerDay - SunriseHour) / (SunsetHour - SunriseHour), 0f, 1f);

        public IModifications LightIntensityModifications { get; } = new ModificationCollection();

        public TimeOfDay GetTimeOfDay(int hour)
        {
            // The night arm comes first, so hours below 5 or from 21 on, out-of-range ones
            // included, are night; hours 7 to 11 and 14 to 18 are Normal.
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

        public void DoTick(Tick tick)
        {
            _timeOfDay.Value = _disasterService.CurrentDisaster is { IsPresent: true, Value: DisasterType.Eclipse }
                ? TimeOfDay.EclipsePenalty
                : GetTimeOfDay(tick.Hours);
        }
    }
}
