/*
 * Builds a weather entity for a weather type. The prefab factory picks the prefab, and the Zenject
 * container instantiates it under the parent so the prefab's injected fields are filled. The game
 * object is then renamed after the type, and its WeatherEntity component is initialized with the
 * map shape and the weather intensity stream. The component is read from the prefab root only, so
 * the root must carry a WeatherEntity subclass.
 */
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Weather;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Weather
{
    public class WeatherEntityFactory : IFactory<WeatherType, WeatherEntity>
    {
        private readonly DiContainer _container;
        private readonly Transform _parent;
        private readonly IFactory<WeatherType, GameObject> _prefabFactory;
        private readonly IMapShapeService _mapShapeService;
        private readonly IWeatherService _weatherService;

        [Inject]
        public WeatherEntityFactory(DiContainer container, Transform parent,
            IFactory<WeatherType, GameObject> prefabFactory,
            IMapShapeService mapShapeService, IWeatherService weatherService)
        {
            _container = container;
            _parent = parent;
            _prefabFactory = prefabFactory;
            _mapShapeService = mapShapeService;
            _weatherService = weatherService;
        }

        public WeatherEntity Create(WeatherType weatherType)
        {
            var weatherEntityGameObject = _container.InstantiatePrefab(_prefabFactory.Create(weatherType), _parent);
            weatherEntityGameObject.name = $"Weather - {weatherType}";

            var weatherEntity = weatherEntityGameObject.GetComponent<WeatherEntity>();
            weatherEntity.Initialize(_mapShapeService.Shape, _weatherService.OnWeatherIntensityChangedAsObservable());

            return weatherEntity;
        }
    }
}
