namespace RALVALOR.Core.Models.Weather
{
    public enum WeatherType
    {
        Locust,
        Clear,
        LightRain,
        HeavyRain,
        None,
        Rain,
        Storm,
        Sandstorm,
        Next,
        ToFabricGlobalSwitchName,
        ToFabricGlobalSwitchValue,
    }
}
