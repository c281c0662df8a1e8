using System;
using System.Globalization;
using RALVALOR.Core.Audio.Fabric;

namespace RALVALOR.Core.Models.Weather
{
    /// <summary>
    /// The weather over the map. The cheats name the weathers by their severity.
    /// </summary>
    public enum WeatherType
    {
        Clear,
        LightRain,
        HeavyRain,
        Locust,

        None = Clear,
        Rain = LightRain,
        Storm = HeavyRain,
        Sandstorm = Locust
    }

    public static class WeatherTypeExtensions
    {
        /// <summary>
        /// The following weather, in the order of the enum, after the last one clear again.
        /// </summary>
        public static WeatherType Next(this WeatherType value)
        {
            return value == WeatherType.Locust ? WeatherType.Clear : value + 1;
        }

        /// <summary>
        /// The global switch that plays the weather's sound, if it has one.
        /// </summary>
        public static FabricGlobalSwitchName? ToFabricGlobalSwitchName(this WeatherType value)
        {
            return value switch
            {
                WeatherType.LightRain or WeatherType.HeavyRain => FabricGlobalSwitchName.RAIN,
                WeatherType.Locust => FabricGlobalSwitchName.LOCUST_SWARM,
                _ => null
            };
        }

        /// <summary>
        /// The value of the weather's global switch at an intensity: "0" is off, so the weather is at least "1".
        /// </summary>
        public static string ToFabricGlobalSwitchValue(this WeatherType value, float intensity)
        {
            int level = value == WeatherType.Clear ? 0 : Math.Max(1, (int)Math.Ceiling(intensity));
            return level.ToString(CultureInfo.InvariantCulture);
        }
    }
}
