/*
 * Asset that maps each weather type with a visual to its prefab; Create returns the assigned
 * prefab reference and does not instantiate it.
 */
using System;
using RALVALOR.Core.Models.Weather;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Weather {
    [CreateAssetMenu(menuName = "RALVALOR/Weather")]
    public class WeatherPrefabs : ScriptableObject, IFactory<RALVALOR.Core.Models.Weather.WeatherType, GameObject> {
        [SerializeField]
        private GameObject lightRain;

        [SerializeField]
        private GameObject heavyRain;

        [SerializeField]
        private GameObject locust;

        public GameObject Create(RALVALOR.Core.Models.Weather.WeatherType weatherType) =>
            weatherType switch {
                RALVALOR.Core.Models.Weather.WeatherType.LightRain => lightRain,
                RALVALOR.Core.Models.Weather.WeatherType.HeavyRain => heavyRain,
                RALVALOR.Core.Models.Weather.WeatherType.Locust => locust,
                _ => throw new ArgumentOutOfRangeException(nameof(weatherType))
            };
    }
}
