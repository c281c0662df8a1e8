/*
 * Creates and stops weather effect entities and keeps the audio global switches for weather in
 * step with the weather service. A change event with Stop status ends and removes the entity
 * stored under the previous type. When nothing is stored under that type, a new entity is created,
 * started or continued, and the switches are updated. Intensity changes only rewrite the current
 * type's switch value. The dictionary holds at most one entity per weather type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Weather;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities.Weather {
    public class WeatherEntityInitializer : IInitializable {
        private readonly RALVALOR.Core.Models.Weather.IWeatherService _weatherService;
        private readonly WeatherEntityFactory _weatherEntityFactory;
        private readonly IDictionary<RALVALOR.Core.Models.Weather.WeatherType, WeatherEntity> _weatherEntities = new Dictionary<RALVALOR.Core.Models.Weather.WeatherType, WeatherEntity>();

        [Inject]
        public WeatherEntityInitializer(IWeatherService weatherService, WeatherEntityFactory weatherEntityFactory) {
            _weatherService = weatherService;
            _weatherEntityFactory = weatherEntityFactory;
        }

        public void Initialize() {
            // Reset global switch on game start. It can still be in a weather status if quit while raining or gotten rank reward
            if (_weatherService.Current == RALVALOR.Core.Models.Weather.WeatherType.Clear) {
                // Collects every switch name that any weather type maps to, skips types without
                // one, and sets each name to "0" once thanks to Distinct.
                foreach (FabricGlobalSwitchName globalSwitchName in Enums.GetValues<RALVALOR.Core.Models.Weather.WeatherType>().Select(type => type.ToFabricGlobalSwitchName()).Where(name => name.HasValue).Select(name => name!.Value).Distinct()) {
                    FabricEventManager.SetGlobalSwitch(globalSwitchName, "0");
                }
            }

            _weatherService.OnWeatherChangedAsObservable().SmartObserveOnMainThread().Subscribe(kvp => {
                var (previousWeatherType, weatherType, status, isLastLayer) = kvp;
                // The lookup is keyed by the previous type; if an entity exists there, every
                // status other than Stop is ignored.
                if (_weatherEntities.TryGetValue(previousWeatherType, out var weatherEntity)) {
                    if (status == RALVALOR.Core.Models.Weather.WeatherStatus.Stop) {
                        weatherEntity.OnStop();
                        _weatherEntities.Remove(previousWeatherType);
                        // The previous switch is reset only when isLastLayer is false.
                        if (!isLastLayer) {
                            SendAudioEventOnStop(previousWeatherType);
                        }
                    }
                } else {
                    // Reached whenever nothing is stored under the previous type; the indexer
                    // stores the new entity under the new type, replacing any entry already there.
                    WeatherEntity newWeatherEntity = _weatherEntityFactory.Create(weatherType);
                    _weatherEntities[weatherType] = newWeatherEntity;
                    if (status == RALVALOR.Core.Models.Weather.WeatherStatus.Continue) {
                        newWeatherEntity.OnContinue();
                    } else {
                        newWeatherEntity.OnStart();
                    }
                    SendAudioEventOnStartOrContinue(previousWeatherType, weatherType, _weatherService.Intensity);
                }
            }).AddToScene();
            // Passing the current type as both previous and new keeps the reset branch from
            // firing, so only the switch value changes.
            _weatherService.OnWeatherIntensityChangedAsObservable().SmartObserveOnMainThread().Subscribe(intensity => {
                SendAudioEventOnStartOrContinue(_weatherService.Current, _weatherService.Current, intensity);
            }).AddToScene();
        }

        private void SendAudioEventOnStop(RALVALOR.Core.Models.Weather.WeatherType type) {
            var globalSwitchName = type.ToFabricGlobalSwitchName();
            if (globalSwitchName != null) {
                FabricEventManager.SetGlobalSwitch(globalSwitchName.Value, "0");
            }
        }

        private void SendAudioEventOnStartOrContinue(RALVALOR.Core.Models.Weather.WeatherType previousWeatherType, RALVALOR.Core.Models.Weather.WeatherType type, float intensity) {
            var globalSwitchName = type.ToFabricGlobalSwitchName();
            var previousGlobalSwitchName = previousWeatherType.ToFabricGlobalSwitchName();
            // If the previous type maps to switch A and the new one to B, A is set to "0" before B
            // gets its value; with the same switch, nothing is zeroed and the value is just
            // overwritten.
            if (previousGlobalSwitchName != null && (globalSwitchName == null || previousGlobalSwitchName != globalSwitchName)) { // Means, switching, so turn off previous
                FabricEventManager.SetGlobalSwitch(previousGlobalSwitchName.Value, "0");
            }
            if (globalSwitchName != null) {
                FabricEventManager.SetGlobalSwitch(globalSwitchName.Value, type.ToFabricGlobalSwitchValue(intensity));
            }
        }
    }
}
