/*
 * Toggles between Normal and Strategy; any other mode maps to Normal.
 */
namespace RALVALOR.Game.Camera
{
  public static class CameraModeExtensions
  {
    public static CameraMode GetNext(this CameraMode cameraMode)
    {
      return cameraMode switch
      {
        CameraMode.Normal => CameraMode.Strategy,
        CameraMode.Strategy => CameraMode.Normal,
        _ => CameraMode.Normal
      };
    }
  }
}
