/*
 * Shows one monument district and keeps it in step with the model. Initialize centers the object
 * on the district and replays every construct already in the district without sound. It then
 * subscribes to new placements, which are built the same way but post the district's construct
 * audio event on the new object. All placement goes through one MonumentConstructEntities
 * instance, so stacking points persist across calls.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Models.Monument.Districts.Constructs;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Entities.Monument.Constructs;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Entities.Monument.Districts {
    public class MonumentDistrictEntity : MonoBehaviour {
        [SerializeField] private MonumentConstructPrefabs constructPrefabs;

        private MonumentConstructEntities _constructEntities;
        private IMonumentDistrict _district;

        public void Initialize(IMonumentDistrict monumentDistrict) {
            _district = monumentDistrict;
            _constructEntities = new MonumentConstructEntities(transform, _district, constructPrefabs);

            transform.position = _district.Center.ToVector3();
            // Existing constructs are replayed in the district's stored order. This order matters
            // because stacking looks up points left by constructs placed earlier.
            foreach (MonumentDistrictConstruct construct in _district.Constructs) {
                OnConstructPlaced(construct, playSound: false);
            }
            _district
                .OnConstructPlacedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(construct => {
                    OnConstructPlaced(construct);
                })
                .AddTo(this);
        }

        private void OnConstructPlaced(MonumentDistrictConstruct construct, bool playSound = true) {
            GameObject constructEntityGameObject = _constructEntities.PlaceConstruct(construct);
            if (playSound) {
                FabricEventManager.PostEvent(_district.DistrictType.ToFabricConstructEventName(), gameEventSource: constructEntityGameObject);
            }
        }
    }
}
