/*
 * Holds the camera's focus point and zoom as two offsets whose sum is the transform position.
 * Setting Position moves the focus. Setting Distance places the camera that far back along its
 * current forward direction. Both setters then write the transform.
 */
using RALVALOR.Core.Util;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.Camera
{
  public class GameCamera : IGameCamera
  {
    private readonly UnityEngine.Camera _camera;

    private Vector3 _zoomOffset;
    private Vector3 _positionOffset;

    public CameraMode CurrentCameraMode { get; set; }

    public float Distance
    {
      // Measured along the forward ray from the offset sum to the y=0 plane. For example, a camera
      // at (0,10,-10) looking along (0,-0.707,0.707) hits (0,0,0), so Distance is about 14.14.
      get => CalculateGroundDistance(CameraPosition, CameraTransform.forward);
      set => SetDistance(value);
    }

    public Vector3 Position
    {
      // Returns the focus offset, not the camera's transform position.
      get => _positionOffset;
      set
      {
        _positionOffset = value;
        UpdatePosition();
      }
    }

    public Vector2 MapWidth { get; }
    public Vector2 MapHeight { get; }

    private Transform CameraTransform => _camera.transform;
    private Vector3 CameraPosition => _zoomOffset + _positionOffset;

    public GameCamera(UnityEngine.Camera camera, Vector2 mapWidth, Vector2 mapHeight)
    {
      _camera = camera;

      MapWidth = mapWidth;
      MapHeight = mapHeight;

      CurrentCameraMode = CameraMode.Normal;
      _zoomOffset = Vector3.zero;
      _positionOffset = Vector3.zero;
    }

    public void UpdatePosition()
    {
      Vector3 finalPosition = _zoomOffset + _positionOffset;
      // A NaN sum leaves the transform at its last position, while the offsets keep the NaN.
      if (finalPosition.IsNan())
      {
        return;
      }
      CameraTransform.position = finalPosition;
    }

    public Vector3 ScreenToWorldPoint(Vector3 screenPoint)
    {
      return _camera.ScreenToWorldPointNoCollider(screenPoint, 0);
    }

    public void ToggleCullingLayer(int layerIndex, bool isAdding)
    {
      _camera.ToggleCullingLayer(layerIndex, isAdding);
    }

    private void SetDistance(float newDistance)
    {
      // Uses the transform's current rotation, so the camera must be rotated before Distance is
      // set for the offset to follow the new view direction.
      _zoomOffset = -CameraTransform.forward * newDistance;
      UpdatePosition();
    }

    private static float CalculateGroundDistance(Vector3 position, Vector3 direction)
    {
      Vector3 crossingPoint = CalculateCrossingPoint(position.x, position.y, position.z, direction.x, direction.y,
        direction.z, 0.0f);
      return Vector3.Distance(position, crossingPoint);
    }

    private static Vector3 CalculateCrossingPoint(float x1, float y1, float z1, float dx, float dy, float dz,
      float yPlane)
    {
      float x = x1 + (yPlane - y1) / dy * dx;
      float z = z1 + (yPlane - y1) / dy * dz;
      return new Vector3(x, yPlane, z);
    }
  }
}
