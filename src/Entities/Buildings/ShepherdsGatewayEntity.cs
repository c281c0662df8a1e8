/*
 * Adds a finish effect to the gateway building. When the model reports that it has finished, the
 * entity posts a Fabric sound event on its own GameObject and plays a particle burst.
 */
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.Entities.Buildings
{
    public class ShepherdsGatewayEntity : BuildingEntity
    {
        [Header("Particles")]
        [SerializeField]
        private ParticleSystem onFinishedParticleSystem;

        [ManualInjectIntoPrefab]
        public ShepherdsGateway ShepherdsGateway { private get; set; }

        public override void Start()
        {
            base.Start();

            // The callback runs on the main thread, and the subscription ends when this
            // component's GameObject is destroyed.
            ShepherdsGateway.OnFinishedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(_ => OnFinished())
                .AddTo(this);
        }

        private void OnFinished()
        {
            FabricEventManager.PostEvent(FabricEventName.PLP_GatewayShepherdReachedTheEnd, EventAction.PlaySound, gameObject);
            onFinishedParticleSystem.Play();
        }
    }
}
