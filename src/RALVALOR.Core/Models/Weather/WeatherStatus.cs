namespace RALVALOR.Core.Models.Weather
{
    /// <summary>
    /// What happens to a weather in a change: it starts, it goes on from the weather before it, it was already there
    /// (shown at once, without a transition) or it stops.
    /// </summary>
    public enum WeatherStatus
    {
        Start,
        Continue,
        Persisting,
        Stop
    }
}
