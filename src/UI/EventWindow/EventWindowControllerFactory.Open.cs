/*
 * Opens the window of an event: the event definition's window size picks which controller is
 * resolved from the container, and that controller is then handed the event.
 */
using System;
using RALVALOR.Core.Models.Messages.Events;

namespace RALVALOR.Game.UI.EventWindow
{
  public partial class EventWindowControllerFactory
  {
    private void OpenEventWindow(IEvent evt)
    {
      // A window size without a case throws, so each new size needs its own controller case here.
      EventWindowController controller = evt.EventDefinition.WindowSize switch
      {
        EventWindowSize.Small => _container.Resolve<EventWindowSmallController>(),
        EventWindowSize.Medium => _container.Resolve<EventWindowMediumController>(),
        EventWindowSize.FullScreen => _container.Resolve<EventWindowFullScreenController>(),
        _ => throw new ArgumentOutOfRangeException(nameof(evt), evt.EventDefinition.WindowSize, null)
      };

      controller.Event = evt;
    }
  }
}
