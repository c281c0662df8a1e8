using System;
using UniRx;

namespace RALVALOR.Core.Models.Weather
{
    public class WeatherService : IWeatherService
    {
        private readonly Subject<(WeatherType, WeatherType, WeatherStatus, bool)> _weatherChanged = new();
        private readonly Subject<float> _intensityChanged = new();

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
            if (previous != weather)
            {
                if (previous != WeatherType.Clear && !force)
                {
                    return;
                }

                Current = weather;
                if (previous == WeatherType.Clear)
                {
                    _weatherChanged.OnNext((previous, weather, WeatherStatus.Start, false));
                }
                else
                {
                    _weatherChanged.OnNext((previous, weather, WeatherStatus.Stop, false));
                    _weatherChanged.OnNext((previous, weather, WeatherStatus.Continue, false));
                }
            }

            SetIntensity(severity);
        }

        public void Stop(bool forced)
        {
            WeatherType previous = Current;
            if (previous == WeatherType.Clear)
            {
                return;
            }

            Current = WeatherType.Clear;
            _weatherChanged.OnNext((previous, WeatherType.Clear, WeatherStatus.Stop, !forced));
            SetIntensity(0f);
        }

        private void SetIntensity(float intensity)
        {
            Intensity = intensity;
            _intensityChanged.OnNext(intensity);
        }
    }
}
