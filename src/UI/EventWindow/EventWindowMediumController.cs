/*
 * Builds the medium-size event window: after the shared setup, the root is placed behind every
 * other element, and a pause is requested only when the event definition sets ForcePause.
 */
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using ForcedPauseReason = RALVALOR.Core.Time.ForcedPauseReason;

namespace RALVALOR.Game.UI.EventWindow
{
  public class EventWindowMediumController : EventWindowController
  {
    protected override void OnUiElementCreated()
    {
      base.OnUiElementCreated();
      UizIndexController.Value.PlaceBehindEverything(Root);
    }

    protected override ForcedPauseReason? ForcedPause =>
      Event.EventDefinition.ForcePause
        ? ForcedPauseReason.EventMediumSize
        : (ForcedPauseReason?) null;
  }
}
