/*
 * Camera surface given to camera states. The mode is write-only here, so holders of this interface
 * can set it but cannot read it.
 */
using RALVALOR.Core.Camera;
using UnityEngine;

namespace RALVALOR.Game.Camera
{
  public interface IGameCamera
  {
    CameraMode CurrentCameraMode { set; }
    float Distance { get; set; }
    Vector3 Position { get; set; }
    Vector2 MapWidth { get; }
    Vector2 MapHeight { get; }
    void UpdatePosition();
    Vector3 ScreenToWorldPoint(Vector3 screenPoint);
    void ToggleCullingLayer(int layerIndex, bool isAdding);
  }
}
