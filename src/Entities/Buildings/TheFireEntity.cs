/*
 * Drives three sound effects on the fire building's GameObject through Fabric events. Start
 * subscribes to night-horn and stay-out-of-water status streams from injected services and to
 * changes of TheFire's eclipse ritual. Each status becomes a play or stop action, which is posted
 * on the main thread. The night-horn and water subscriptions are registered with AddToScene, while
 * the ritual one uses AddTo(this) and so ends with this component.
 */
using System;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.NightHorn;
using RALVALOR.Core.Models.StayOutOfWater;
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Util;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Entities.Buildings
{
    public class TheFireEntity : BuildingEntity
    {
        [Inject] private INightHornService _nightHornService;
        [Inject] private IStayOutOfWaterService _stayOutOfWaterService;

        /// <summary>
        /// Assigned manually rather than by the container; it must be set before Start runs,
        /// because Start reads TheFire.EclipseRitual.
        /// </summary>
        [ManualInjectIntoPrefab] public TheFire TheFire { get; set; }

        public override void Start()
        {
            base.Start();
            _nightHornService
                .OnNightHornStatusChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(OnNightHornStatusChanged)
                .AddToScene();
            
            // The filter on the mode (Item2) runs before Select drops it, so only the status
            // reaches OnStayOutOfWaterStatusChanged.
            _stayOutOfWaterService
                .OnStayOutOfWaterStatusChangedAsObservable()
                .Where(tuple => tuple.Item2.PlayStayOutOfWaterSound())
                .Select(tuple => tuple.Item1)
                .SmartObserveOnMainThread()
                .Subscribe(OnStayOutOfWaterStatusChanged)
                .AddToScene();

            // Waiting and Active both map to PlayEvent, and DistinctUntilChanged suppresses
            // repeats. So Waiting followed by Active posts PlayEvent once, and the next other
            // status posts a single StopEvent.
            TheFire.EclipseRitual.OnChangedAsObservable()
                .Select(ritual =>
                {
                    Fabric.EventAction eventAction;
                    switch (ritual.Status)
                    {
                        case EclipseRitualStatus.Waiting:
                        case EclipseRitualStatus.Active:
                            eventAction = Fabric.EventAction.PlayEvent;
                            break;
                        default:
                            eventAction = Fabric.EventAction.StopEvent;
                            break;
                    }

                    return eventAction;
                })
                .DistinctUntilChanged()
                .SmartObserveOnMainThread()
                .Subscribe(eventAction =>
                {
                    FabricEventManager.PostEvent(FabricEventName.SFX_TheFire_AmbientFire, eventAction, gameObject);
                })
                .AddTo(this);
        }

        private void OnNightHornStatusChanged(Tuple<NightHornStatus, NightHornMode> tuple)
        {
            var (status, mode) = tuple;

            // When the mode suppresses the sound, neither play nor stop is posted, so a sound
            // already playing is left as it is.
            if (!mode.PlayNightHornSound()) return;
            
            EventAction eventAction;
            switch (status)
            {
                case NightHornStatus.On:
                    eventAction = Fabric.EventAction.PlayEvent;
                    break;
                case NightHornStatus.Off:
                    eventAction = Fabric.EventAction.StopEvent;
                    break;
                default:
                    // An unlisted status throws inside the subscription callback.
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }

            FabricEventManager.PostEvent(FabricEventName.SFX_NightHorn, eventAction, gameObject);
        }

        private void OnStayOutOfWaterStatusChanged(StayOutOfWaterStatus status)
        {
            EventAction eventAction;
            switch (status)
            {
                case StayOutOfWaterStatus.Warning:
                    eventAction = Fabric.EventAction.PlayEvent;
                    break;
                // Danger stops the warning sound instead of playing another one; any other status
                // throws.
                case StayOutOfWaterStatus.Danger:
                    eventAction = Fabric.EventAction.StopEvent;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }

            FabricEventManager.PostEvent(FabricEventName.SFX_StayOutOfWater, eventAction, gameObject);
        }
    }
}
