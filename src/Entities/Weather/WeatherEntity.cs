/*
 * Base for weather visuals built around one particle system. Initialize forwards intensity
 * changes, observed on the main thread and tied to the object's lifetime, to the virtual
 * OnIntensityChanged. When a subclass asks for it, Initialize also swaps the emitter shape for a
 * mesh built from the map's positions. OnContinue pre-simulates half the system's duration so the
 * effect appears already under way. OnStop fades the particles out and destroys the game object.
 */
using System;
using System.Linq;
using RALVALOR.Core.Maps.Shapes;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Unity.Particles;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Entities.Weather
{
    public abstract class WeatherEntity : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem weatherParticleSystem;

        protected abstract bool ShouldBeMapShaped { get; }
        protected ParticleSystem WeatherParticleSystem => weatherParticleSystem;

        public void Initialize(IMapShape mapShape, IObservable<float> weatherIntensityChangedObservable)
        {
            weatherIntensityChangedObservable.SmartObserveOnMainThread().Subscribe(OnIntensityChanged).AddTo(this);

            if (ShouldBeMapShaped)
            {
                InitializeMesh(mapShape);
            }
        }

        private void InitializeMesh(IShape mapShape)
        {
            // Each map position is wrapped in its own one-element Vector3 array before ToMesh
            // builds the emitter mesh.
            var mesh = mapShape.Positions.Select(position => new[] {position.ToVector3()}).ToMesh();
            weatherParticleSystem.SetMesh(mesh);
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnContinue()
        {
            WeatherParticleSystem.SimulateDurationFraction(0.5f);
        }

        public virtual void OnStop()
        {
            WeatherParticleSystem.FadeOutAndDestroy(gameObject);
        }

        protected virtual void OnIntensityChanged(float newIntensity)
        {
        }
    }
}
