/*
 * Ties an entity's locust particle object to the weather. The particles start visible or hidden
 * according to the current weather, and later weather changes toggle them and post the locust
 * start sound or stop it. The returned subscription belongs to the caller, who must dispose it.
 */
using System;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Entities.Locust
{
    public static class LocustTargetedEntityExtensions
    {
        public static IDisposable InitializeLocust(this ILocustTargetedEntity entity,
            IWeatherService weatherService)
        {
            // Entities without a particle object get an empty disposable, so callers can always
            // dispose the result.
            if (entity.LocustParticles == null)
            {
                return Disposable.Empty;
            }

            entity.LocustParticles.SetActive(weatherService.Current == WeatherType.Locust);
            return weatherService.OnWeatherChangedAsObservable()
                .SmartObserveOnMainThread()
                .Where(tuple => tuple.Item2 == WeatherType.Locust
                                || tuple.Item1 == WeatherType.Locust && tuple.Item2 == WeatherType.Clear)
                .Subscribe(tuple =>
                {
                    var (_, newWeatherType, newWeatherStatus, _) = tuple;
                    // A Persisting status counts as an instant transition.
                    var instantTransition = newWeatherStatus == WeatherStatus.Persisting;
                    var isLocust = newWeatherType == WeatherType.Locust;
                    entity.LocustParticles.SetActive(isLocust);
                    // A change to locust with a non-Persisting status plays the sound. A change to
                    // locust with Persisting status, or any change to clear, posts StopSound.
                    var action = isLocust && !instantTransition ? EventAction.PlaySound : EventAction.StopSound;
                    FabricEventManager.PostEvent(FabricEventName.WEATHERLOCUSTSTART, action,
                        entity.LocustParticles);
                });
        }
    }
}
