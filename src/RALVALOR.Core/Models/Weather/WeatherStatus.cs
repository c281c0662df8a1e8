namespace RALVALOR.Core.Models.Weather
{
    public class WeatherStatus
    {
    }
}
