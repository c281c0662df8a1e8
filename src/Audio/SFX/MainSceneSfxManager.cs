/*
 * Turns game-model changes into Fabric sound events. Initialize subscribes to four service
 * streams: journey status changes, triggered journey events, water level changes and disaster
 * stage changes. Each stream is observed on the main thread before any Fabric call is made, and
 * each subscription is passed to AddToScene. Journey statuses and water modes with no mapped event
 * are skipped silently. A journey background with no theme logs a warning and plays nothing.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using RALVALOR.Core.Util.UniRx;
using Fabric;
using RALVALOR.Core.Models.Backgrounds;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Audio.SFX
{
    public class MainSceneSfxManager : IInitializable
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(MainSceneSfxManager));

        private readonly IJourneyService _journeyService;
        private readonly IWaterService _waterService;
        private readonly IDisasterService _disasterService;

        [Inject]
        public MainSceneSfxManager(IJourneyService journeyService, IWaterService waterService, IDisasterService disasterService)
        {
            _journeyService = journeyService;
            _waterService = waterService;
            _disasterService = disasterService;
        }

        public void Initialize()
        {
            _journeyService
                .OnJourneyStatusChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(journey =>
                {
                    // The mapping returns null for statuses that have no sound, and those are
                    // skipped.
                    FabricEventName? fabricEvent = journey.Status.ToFabricEventName();
                    if (fabricEvent != null)
                    {
                        FabricEventManager.PostEvent(fabricEvent.Value);
                    }
                })
                .AddToScene();

            _journeyService
                .OnJourneyEventTriggeredAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(logViewModel =>
                 {
                     BackgroundId background = logViewModel.Background;
                     // Nullable theme: not every background maps to a JourneyBackgroundTheme.
                     var journeyTheme = background.ToJourneyTheme();

                     if (journeyTheme == null)
                     {
                         Logger.LogWarning(string.Format("{0} was selected as a Journey Event Background, but it is not mapped to a {1}. No Audio can be played!", background, nameof(JourneyBackgroundTheme)));
                         return;
                     }
                     
                     FabricEventName fabricEvent = journeyTheme.Value.ToFabricEventName();
                     // Posts the generic next-event notification first, then the theme-specific
                     // event.
                     FabricEventManager.PostEvent(FabricEventName.UI_Notifications_NextEvent);
                     FabricEventManager.PostEvent(fabricEvent);
                 })
                .AddToScene();
            
            _waterService
                .OnWaterLevelChangedAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(mode =>
                 {
                     // Water modes with no mapped event give null and post nothing.
                     FabricEventName? fabricEventName = mode.ToFabricEventName();
                     
                     if (fabricEventName != null)
                     {
                         FabricEventManager.PostEvent(fabricEventName.Value);
                     }
                 })
                .AddToScene();

            _disasterService
                .OnDisasterStageChangedAsObservable(true)
                .SmartObserveOnMainThread()
                .Subscribe(stage =>
                {
                    // Posts the stage definition's event name directly, with no null check or
                    // mapping step.
                    FabricEventManager.PostEvent(stage.Definition.SfxEventName);
                })
                .AddToScene();
        }
    }
}
