/*
 * Camera surface the states work on: mode, distance, position with an explicit UpdatePosition,
 * screen-to-world conversion, map bounds and culling-layer toggling.
 */
using UnityEngine;

namespace RALVALOR.Game.Camera {
    public interface IGameCamera {
        CameraMode CurrentCameraMode { get; }
        float Distance { get; set; }
        Vector3 Position { get; set; }
        void UpdatePosition();
        Vector3 ScreenToWorldPoint (Vector3 screenPoint);
        Vector2 MapWidth { get; }
        Vector2 MapHeight { get; }
        void ToggleCullingLayer(int layerIndex, bool isAdding);
    }
}
