/*
 * Places a visual element behind the heads-up display, time and speed, resources, or everything.
 */
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI {
    public interface IUIZIndexController {
        void PlaceBehindHeadsUpDisplay(VisualElement element);
        void PlaceBehindTimeAndSpeed(VisualElement element);
        void PlaceBehindResources(VisualElement element);
        void PlaceBehindEverything(VisualElement element);
    }
}
