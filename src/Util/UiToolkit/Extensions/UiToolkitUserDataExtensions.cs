/*
 * Stores tooltip data in an element's single userData slot, so a tooltip manipulator and a tooltip
 * type cannot both be kept: each setter overwrites whatever is there.
 */
using RALVALOR.Game.UI;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit.Extensions {
    public static class UiToolkitUserDataExtensions {
        public static TooltipManipulator GetTooltipManipulator(this VisualElement visualElement) {
            // The as-cast gives null when userData holds anything other than a TooltipManipulator.
            return visualElement.userData as TooltipManipulator;
        }
        
        public static void SetTooltipManipulator(this VisualElement visualElement, TooltipManipulator tooltipManipulator) {
            visualElement.userData = tooltipManipulator;
        }
        
        public static TooltipType? GetTooltipType(this VisualElement visualElement) {
            // Gives null when userData is null, but any value that isn't a TooltipType, such as a
            // manipulator, makes the cast throw.
            return (TooltipType?)visualElement.userData;
        }
        
        public static void SetTooltipType(this VisualElement visualElement, TooltipType tooltipType) {
            visualElement.userData = tooltipType;
        }
        
        public static void ClearTooltipType(this VisualElement visualElement) {
            // Clears the shared slot, which also removes any manipulator stored there.
            visualElement.userData = null;
        }
    }
}
