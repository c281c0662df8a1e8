/*
 * Rain weather effect whose only customization is being map-shaped.
 */
namespace RALVALOR.Game.Entities.Weather.Implementations {
    public class RainWeatherEntity : WeatherEntity {
        protected override bool ShouldBeMapShaped => true;
    }
}
