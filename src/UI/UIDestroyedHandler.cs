/*
 * Parameterless callback type for a UI destroyed notification.
 */
namespace RALVALOR.Game.UI {
    public delegate void UIDestroyedHandler();
}
