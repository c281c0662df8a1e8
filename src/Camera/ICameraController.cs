/*
 * Contract for the camera controller. It exposes the normal and strategy camera states and
 * converts screen points to world points. It also repositions the camera on an agent and zooms
 * after the loading screen. Callers disable, re-enable and query updates one
 * CameraUpdateDisableReason at a time.
 */
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Camera;
using RALVALOR.Game.Camera.States;
using UnityEngine;

namespace RALVALOR.Game.Camera {
    public interface ICameraController {
        NormalCameraState NormalCameraState { get; }
        StrategyCameraState StrategyCameraState { get; }
        Vector3 ScreenToWorldPoint(Vector3 screenPoint);
        void ZoomAfterLoadingScreen();
        bool IsInStrategyView { get; }
        void RepositionOnAgent(Agent agent, CameraRepositionMode repositionMode);
        void DisableUpdate(CameraUpdateDisableReason reason);
        void EnableUpdate(CameraUpdateDisableReason reason);
        bool UpdateDisabledByReason(CameraUpdateDisableReason reason);
    }
}
