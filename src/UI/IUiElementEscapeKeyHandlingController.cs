/*
 * UI element controller with an id that reports whether it can handle escape, and handles it.
 */
using RALVALOR.Core.UI;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI {
    public interface IUiElementEscapeKeyHandlingController {
        UIElementId UIElementId { get; }
        bool CanHandleEscape { get; }
        void HandleEscape();
    }
}
