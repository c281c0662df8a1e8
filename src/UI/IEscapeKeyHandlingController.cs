/*
 * Contract for controllers that may handle Escape and record their creation time.
 */
namespace RALVALOR.Game.UI {
    public interface IEscapeKeyHandlingController {
        bool CanHandleEscape { get; }
        void HandleEscape();
        float CreationTime { get; set; }
    }
}
