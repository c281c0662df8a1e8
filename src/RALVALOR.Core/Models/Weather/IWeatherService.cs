namespace RALVALOR.Core.Models.Weather
{
    public interface IWeatherService
    {
    }
}
