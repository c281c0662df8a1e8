/*
 * Adds game pausing to Controller: a subclass that returns a ForcedPause reason pauses the tick
 * when its UI is created and resumes it on destroy.
 */
using RALVALOR.Core.Time;
using Zenject;

namespace RALVALOR.Game.UI
{
    public abstract class ForcedPauseController : Controller
    {
        [Inject]
        private ITickService _tickService;

        protected override void CreateUiElementInstance()
        {
            base.CreateUiElementInstance();
            if (ForcedPause != null)
            {
                _tickService.Tick.ForcePause(ForcedPause.Value);
            }
        }

        protected override void DestroyUiElementInstance()
        {
            // With a delayed DestroyMode the resume runs as soon as the exit transition is
            // started, before the document is removed.
            base.DestroyUiElementInstance();
            if (ForcedPause != null)
            {
                _tickService.Tick.ForceResume(ForcedPause.Value);
            }
        }

        protected virtual ForcedPauseReason? ForcedPause => null;
    }
}
