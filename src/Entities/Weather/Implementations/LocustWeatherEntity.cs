/*
 * Scales a locust swarm's particle emission with weather intensity and destroys its GameObject
 * when the weather stops.
 */
using RALVALOR.Game.Unity.Particles;
using UnityEngine;

namespace RALVALOR.Game.Entities.Weather.Implementations {
    public class LocustWeatherEntity : WeatherEntity {
        private float? _originalEmissionRateOverTime;

        protected override bool ShouldBeMapShaped => true;
        
        /// <summary>
        /// Caching on first read keeps scaling relative to the prefab's rate: a base of 40 at
        /// intensity 0.5 gives 20, and intensity 1 gives 40 again.
        /// </summary>
        private float OriginalEmissionRateOverTime => _originalEmissionRateOverTime ??= WeatherParticleSystem.emission.rateOverTime.constant;

        protected override void OnIntensityChanged(float newIntensity) {
            WeatherParticleSystem.SetEmissionRateOverTime(OriginalEmissionRateOverTime * newIntensity);
        }

        public override void OnStop() {
            Destroy(gameObject);
        }
    }
}
