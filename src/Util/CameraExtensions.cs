using UnityEngine;

namespace RALVALOR.Game.Util
{
  public static class CameraExtensions
  {
    /// <summary>
    /// Intersects the mouse ray with the horizontal plane y = yPlane without a physics raycast.
    /// </summary>
    public static Vector3 ScreenToWorldPointNoCollider(this UnityEngine.Camera camera, Vector3 mousePosition, float yPlane)
    {
      var ray = camera.ScreenPointToRay(mousePosition);
      // If the ray is parallel to the plane, direction.y is 0 and the distance becomes infinite or
      // NaN.
      var distance = (yPlane - ray.origin.y) / ray.direction.y;
      var worldPoint = ray.GetPoint(distance);
      return worldPoint;
    }

    /// <summary>
    /// Sets or clears a single bit, leaving every other layer in the mask unchanged.
    /// </summary>
    public static void ToggleCullingLayer(this UnityEngine.Camera camera, int layerIndex, bool isAdding)
    {
      // Ensure the layer index is within valid range.
      if (layerIndex < 0 || layerIndex > 31)
      {
        Debug.LogError("Invalid layer index. Layer index must be between 0 and 31.");
        return;
      }

      // Bitwise value for setting the bit at layerIndex.
      var bitMask = 1 << layerIndex;

      if (isAdding)
      {
        // To add the layer: Bitwise OR operation to set the bit at layerIndex.
        camera.cullingMask |= bitMask;
      }
      else
      {
        // To remove the layer: Bitwise AND with the complement of the layerMask to clear the bit at layerIndex.
        camera.cullingMask &= ~bitMask;
      }
    }
  }
}
