/*
 * The two camera modes, normal and strategy, reported through IGameCamera.CurrentCameraMode.
 */
namespace RALVALOR.Game.Camera {
    public enum CameraMode {
        Normal,
        Strategy
    }
}
