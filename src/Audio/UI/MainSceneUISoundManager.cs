/*
 * Posts Fabric UI sounds for two game streams, both observed on the main thread and each
 * subscription passed to AddToScene. Every triggered event's definition is mapped to a Fabric
 * event and posted without a check. A game-over success status is mapped to a nullable event name,
 * and statuses with no mapping play nothing.
 */
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.Models.Messages.Events.Definitions;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Audio.UI
{
    public class MainSceneUISoundManager : IInitializable
    {
        private readonly IEventService _eventService;
        private readonly IGameService _gameService;

        [Inject]
        public MainSceneUISoundManager(IEventService eventService, IGameService gameService)
        {
            _eventService = eventService;
            _gameService = gameService;
        }

        public void Initialize()
        {
            _eventService
                .OnTriggeredAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(evt => { FabricEventManager.PostEvent(evt.EventDefinition.ToFabricEventName()); })
                .AddToScene();

            _gameService
                .OnGameOverAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(successStatus =>
                {
                    // Null means this success status has no game-over sound.
                    FabricEventName? fabricEvent = successStatus.ToFabricEventName();

                    if (fabricEvent != null)
                    {
                        FabricEventManager.PostEvent(fabricEvent.Value);
                    }
                })
                .AddToScene();
        }
    }
}
