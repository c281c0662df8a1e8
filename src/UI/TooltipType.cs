/*
 * Tooltip kinds: for UI elements or in-game objects.
 */
namespace RALVALOR.Game.UI {
    public enum TooltipType {
        UI,
        InGame
    }
}
