using System;

namespace RALVALOR.Core.Models.Weather
{
    /// <summary>
    /// The weather over the map and how strong it is.
    /// </summary>
    public interface IWeatherService
    {
        WeatherType Current { get; }

        /// <summary>
        /// The severity given to the last Start. Its changes come from
        /// OnWeatherIntensityChangedAsObservable.
        /// </summary>
        float Intensity { get; }

        /// <summary>
        /// Each change: the weather before, the weather after, what happens, and whether a stopped weather is a last
        /// layer whose sound fades out by itself (none is: every stop turns its weather's sound off).
        /// </summary>
        IObservable<(WeatherType Previous, WeatherType Weather, WeatherStatus Status, bool IsLastLayer)> OnWeatherChangedAsObservable();

        /// <summary>
        /// Each new Intensity.
        /// </summary>
        IObservable<float> OnWeatherIntensityChangedAsObservable();

        /// <summary>
        /// Starts the weather with the severity as its intensity; a present other weather gives way to it.
        /// </summary>
        void Start(WeatherType weather, bool force, float severity);

        /// <summary>
        /// Stops the present weather. Its sound is turned off, since no stop is a last layer.
        /// </summary>
        void Stop(bool forced);
    }
}
