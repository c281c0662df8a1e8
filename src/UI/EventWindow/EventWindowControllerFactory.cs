/*
 * Listens once, at scene setup, for triggered events and hands each one to OpenEventWindow. The
 * constructor only stores the container, event service and UI element service for that use.
 */
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.UI.EventWindow
{
  public partial class EventWindowControllerFactory : IInitializable
  {
    private readonly DiContainer _container;
    private readonly IEventService _eventService;
    private readonly IUIElementService _uiElementService;

    [Inject]
    public EventWindowControllerFactory(DiContainer container, IEventService eventService,
      IUIElementService uiElementService)
    {
      _container = container;
      _eventService = eventService;
      _uiElementService = uiElementService;
    }

    public void Initialize()
    {
      // Tied to the scene, so every event triggered after Initialize reaches OpenEventWindow for
      // as long as the scene lives.
      _eventService.OnTriggeredAsObservable()
        .SmartObserveOnMainThread()
        .Subscribe(OpenEventWindow)
        .AddToScene();
    }
  }
}
