/*
 * Camera operations exposed to other systems: update-disable reasons, repositioning, strategy view
 * and screen-to-world conversion. StrategyCameraState is exposed so the extension methods can
 * subscribe to its events.
 */
using RALVALOR.Core.Camera;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Game.Camera.States;
using UnityEngine;

namespace RALVALOR.Game.Camera
{
  public interface ICameraController
  {
    StrategyCameraState StrategyCameraState { get; }
    void DisableUpdate(CameraUpdateDisableReason reason);
    void EnableUpdate(CameraUpdateDisableReason reason);
    bool UpdateDisabledByReason(CameraUpdateDisableReason reason);
    void ZoomAfterLoadingScreen();
    bool IsInStrategyView { get; }
    Vector3 ScreenToWorldPoint(Vector3 screenPoint);
    void RepositionOnAgent(Agent agent, CameraRepositionMode repositionMode);
  }
}
