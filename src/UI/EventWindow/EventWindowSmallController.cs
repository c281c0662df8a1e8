/*
 * A small event window that places its root behind every other UI element after the base setup. It
 * forces a system pause only when the event definition asks for one and otherwise forces none.
 */
using RALVALOR.Core.Time;

namespace RALVALOR.Game.UI.EventWindow
{
    public class EventWindowSmallController : EventWindowController
    {
        protected override void OnUiElementCreated()
        {
            // The base setup runs first, so the root exists and is bound before it is moved behind
            // everything.
            base.OnUiElementCreated();
            UizIndexController.Value.PlaceBehindEverything(Root);
        }

        protected override ForcedPauseReason? ForcedPause => Event.EventDefinition.ForcePause ? ForcedPauseReason.System : null;
    }
}
