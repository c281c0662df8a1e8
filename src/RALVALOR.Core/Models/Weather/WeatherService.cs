/*
 * Tracks the current weather and its intensity. It publishes each transition as a tuple of
 * previous weather, new weather, status and a flag, and every intensity it sets as a float. Start
 * and Stop called from outside and the end-of-day tick all change the same state: at the end of a
 * clear day a weather may be drawn, otherwise the intensity counts down. The weather and intensity
 * are saved, and on loading, a weather that is not clear is restored with a Persisting event.
 */
using System;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core.Models.Weather
{
    /// <summary>
    /// A weather's intensity falls by one at the end of each day; at none, the weather stops by itself. A day that
    /// starts clear may bring a weather of the balancing, by its chance.
    /// </summary>
    public class WeatherService : IWeatherService, ITimeDependent, IPersistentService
    {
        /// <summary>
        /// The last element of the tuple is false in every emission of this class.
        /// </summary>
        private readonly Subject<(WeatherType, WeatherType, WeatherStatus, bool)> _weatherChanged = new();
        private readonly Subject<float> _intensityChanged = new();
        private readonly WeatherBalancing _balancing;

        public WeatherService(Balancing balancing)
        {
            _balancing = balancing.Weather;
        }

        public WeatherType Current { get; private set; } = WeatherType.Clear;

        public float Intensity { get; private set; }

        public IObservable<(WeatherType Previous, WeatherType Weather, WeatherStatus Status, bool IsLastLayer)> OnWeatherChangedAsObservable()
        {
            return _weatherChanged;
        }

        public IObservable<float> OnWeatherIntensityChangedAsObservable()
        {
            return _intensityChanged;
        }

        public void Start(WeatherType weather, bool force, float severity)
        {
            if (weather == WeatherType.Clear)
            {
                throw new ArgumentException("Clear weather cannot be started: stop the weather.", nameof(weather));
            }

            WeatherType previous = Current;
            // Starting the weather that is already running only resets its intensity and sends no
            // weather event.
            if (previous != weather)
            {
                Current = weather;
                if (previous == WeatherType.Clear)
                {
                    _weatherChanged.OnNext((previous, weather, WeatherStatus.Start, false));
                }
                else
                {
                    // Switching between two weathers sends Stop and then Continue, both carrying
                    // the previous and the new weather.
                    _weatherChanged.OnNext((previous, weather, WeatherStatus.Stop, false));
                    _weatherChanged.OnNext((previous, weather, WeatherStatus.Continue, false));
                }
            }

            // Severity becomes the intensity directly: severity 3 falls to 2, then to 1, and the
            // third end of day stops the weather.
            SetIntensity(severity);
        }

        public void Stop(bool forced)
        {
            WeatherType previous = Current;
            // Stopping a clear sky sends nothing, so repeated Stop calls are harmless.
            if (previous == WeatherType.Clear)
            {
                return;
            }

            Current = WeatherType.Clear;
            _weatherChanged.OnNext((previous, WeatherType.Clear, WeatherStatus.Stop, false));
            SetIntensity(0f);
        }

        public void DoTick(Tick tick)
        {
            if (!tick.IsEndOfDay)
            {
                return;
            }

            // A weather drawn here starts at once; its first decrement comes at the next end of
            // day.
            if (Current == WeatherType.Clear)
            {
                Arrive();
            }
            else if (Intensity > 1f)
            {
                SetIntensity(Intensity - 1f);
            }
            else
            {
                // Any intensity at or below 1, fractional ones such as 0.5 included, stops the
                // weather at this end of day.
                Stop(false);
            }
        }

        public void WriteTo(GameData gameData)
        {
            gameData.map.weather = Current;
            gameData.map.weatherIntensity = Intensity;
        }

        /// <summary>
        /// A saved weather is there at once, without a transition.
        /// </summary>
        public void ReadFrom(GameData gameData)
        {
            // A saved clear sky leaves the current state, and its intensity is not read.
            if (gameData.map.weather == WeatherType.Clear)
            {
                return;
            }

            Current = gameData.map.weather;
            _weatherChanged.OnNext((WeatherType.Clear, Current, WeatherStatus.Persisting, false));
            SetIntensity(gameData.map.weatherIntensity);
        }

        /// <summary>
        /// Draws which weather of the balancing comes, if any.
        /// </summary>
        private void Arrive()
        {
            // One draw is spread over the chances in list order. With chances 0.2 and 0.1, a draw
            // of 0.25 misses the first, drops to 0.05 and picks the second; draws of 0.3 or more
            // bring no weather.
            float draw = Random.Range(0f, 1f);
            foreach (WeatherBalancing.WeatherChance weather in _balancing.Weathers)
            {
                if (draw < weather.ChancePerDay)
                {
                    Start(weather.Type, false, weather.Severity);
                    return;
                }

                draw -= weather.ChancePerDay;
            }
        }

        private void SetIntensity(float intensity)
        {
            Intensity = intensity;
            // The intensity event fires even when the value is unchanged.
            _intensityChanged.OnNext(intensity);
        }
    }
}
