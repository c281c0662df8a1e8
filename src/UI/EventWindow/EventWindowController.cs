/*
 * Drives a popup window for one triggered event. When the UI element is created, it binds the
 * event's view model to the window root and, if the event has one, an agents stage built for the
 * event's background. Event must be assigned before Start runs, because the created callback reads
 * it and would throw on null.
 */
using System;
using RALVALOR.Core.Models.Messages.Events;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Core.Util.Zenject;
using RALVALOR.Game.UI.AgentsStage;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine;
using Zenject;
using ForcedPauseReason = RALVALOR.Core.Time.ForcedPauseReason;

namespace RALVALOR.Game.UI.EventWindow
{
  public abstract class EventWindowController : UiElementController
  {
    [Inject] private AgentsStageViewFactory _agentsStageViewFactory;
    [Inject] protected ILazyInject<IUIZIndexController> UizIndexController;

    public IEvent Event { protected get; set; }

    public void Start() => CreateUiElementInstance();

    protected override void OnUiElementCreated()
    {
      // Choosing an option destroys the UI element, and OnUiElementDestroyed then destroys this
      // controller's own game object. The subscription is tied to the document's game object, so
      // it ends with the window.
      Event.OnOptionChosenAsObservable()
        .Subscribe(_ => DestroyUiElementInstance())
        .AddTo(UIDocumentGameObject);

      if (Event.HasAgentsStage)
      {
        _agentsStageViewFactory
          .Create(Event.EventDefinition.BackgroundId)
          .Bind(new AgentsStageViewModel(
            Event.Context.AllAgents,
            Event.EventDefinition.BackgroundId))
          .AddTo(this);
      }

      Root.As<EventWindowView>().Bind(new EventWindowViewModel(Event)).AddTo(UIDocumentGameObject);
    }

    protected override ControllerUiElementDestroyMode DestroyMode => ControllerUiElementDestroyMode.AddUnload;

    protected override void OnUiElementDestroyed() => Destroy(gameObject);
  }
}
