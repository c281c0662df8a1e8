/*
 * Builds the full-size event window: after the shared setup, the root is placed behind the time
 * and speed controls, and a forced pause is requested only when the event definition sets
 * ForcePause.
 */
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using ForcedPauseReason = RALVALOR.Core.Time.ForcedPauseReason;

namespace RALVALOR.Game.UI.EventWindow
{
  public class EventWindowFullScreenController : EventWindowController
  {
    protected override void OnUiElementCreated()
    {
      base.OnUiElementCreated();
      UizIndexController.Value.PlaceBehindTimeAndSpeed(Root);
    }

    protected override ForcedPauseReason? ForcedPause =>
      Event.EventDefinition.ForcePause
        ? ForcedPauseReason.EventFullScreen
        : (ForcedPauseReason?) null;
  }
}
