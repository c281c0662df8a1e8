/*
 * Reasons camera updates can be disabled; each reason is tracked separately.
 */
namespace RALVALOR.Game.Camera {
    public enum CameraUpdateDisableReason {
        LoadingScreen,
        UnFocusedWindow,
        GameOver
    }
}
