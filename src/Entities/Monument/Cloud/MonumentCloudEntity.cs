/*
 * Drives the cloud that sits at the monument center, turning monument model events into visual
 * effects and audio events. Initialize reads the relic district, altar and sacrifice from the
 * monument, moves the object to the center, and subscribes on the main thread to four streams. A
 * built altar reveals the children, a sacrifice plays its effect, a delivery adds one relic, and a
 * builder registration plays the relic effect. The relic count is kept in _relicCount and is
 * pushed to the cloud VFX on every change. AddTo ties each subscription to this component's
 * lifetime.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Monument.Altar;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Monument.Districts.BuilderRegistration;
using RALVALOR.Core.Models.Monument.Sacrificing;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;
using UnityEngine.VFX;
using Zenject;

namespace RALVALOR.Game.Entities.Monument.Cloud {
    public class MonumentCloudEntity : MonoBehaviour {
        /// <summary>
        /// The property ID is resolved once and reused for every SetFloat call on the cloud effect.
        /// </summary>
        private static readonly int CloudRelicProperty = Shader.PropertyToID("Relict_Amount");

        [SerializeField] private VisualEffect cloudEffect;
        [SerializeField] private VisualEffect sacrificeEffect;
        [SerializeField] private VisualEffect relictEffect;
        
        private int _relicCount;
        private IMonumentDistrict _relicDistrict;
        private IMonumentAltar _altar;
        private IMonumentSacrifice _sacrifice;
        
        /// <summary>
        /// Called once, right after instantiation, by the cloud factory.
        /// </summary>
        public void Initialize(IMonument monument) {
            _relicDistrict = monument.Districts.Get(MonumentDistrictType.Relic);
            _altar = monument.Altar;
            _sacrifice = monument.Sacrifice;
            
            transform.position = monument.Positions.Center.ToVector3();

            // While the altar is missing, the children stay hidden until the build event reveals
            // them and posts AltarBuilt. An altar that is already built only posts the audio
            // event, and the children keep their instantiated state.
            if (_altar.IsBuilt == false) {
                SetChildrenActive(false);
                _altar
                    .OnAltarBuiltAsObservable()
                    .SmartObserveOnMainThread()
                    .Subscribe(_ => {
                        FabricEventManager.PostEvent(FabricEventName.AltarBuilt, gameEventSource: gameObject);
                        SetChildrenActive(true);
                    })
                    .AddTo(this);
            }
            else {
                FabricEventManager.PostEvent(FabricEventName.AltarBuilt, gameEventSource: gameObject);
            }
            
            _sacrifice
                .OnVictimSacrificedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => {
                    PlaySacrificeEffect();
                })
                .AddTo(this);
            
            _relicDistrict
                .OnResourcesDeliveredAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => {
                    AddRelicToCloud();
                })
                .AddTo(this);
            
            _relicDistrict.AgentRegistration
                .OnBuilderRegisteredAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => {
                    PlayRelictEffect();
                })
                .AddTo(this);
            
            // Seeds the count from the district's current deliveries so relics already delivered
            // are shown. The value is floored, so 3.7 delivered gives 3.
            SetRelicCount(Mathf.FloorToInt(_relicDistrict.DeliveredResources));
        }

        private void PlaySacrificeEffect() {
            sacrificeEffect.Play();
            FabricEventManager.PostEvent(FabricEventName.PlayerLightningSacrifice, gameEventSource: gameObject);
        }

        private void PlayRelictEffect() {
            relictEffect.Play();
        }

        private void AddRelicToCloud() {
            // Each delivery event adds exactly one, whatever amount it carried.
            SetRelicCount(_relicCount + 1);
            FabricEventManager.PostEvent(FabricEventName.RelicePlacedOnPile, gameEventSource: gameObject);
        }

        private void SetRelicCount(int relicCount) {
            _relicCount = relicCount;
            UpdateCloudRelicCount();
        }

        private void SetChildrenActive(bool active) {
            // Only direct children are toggled, and deeper descendants follow their parent's
            // active state.
            foreach (Transform child in transform) {
                child.gameObject.SetActive(active);
            }
        }

        private void UpdateCloudRelicCount() {
            cloudEffect.SetFloat(CloudRelicProperty, _relicCount);
        }
    }
}
