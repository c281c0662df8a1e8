/*
 * Camera state contract: initialize once with the camera, a MonoBehaviour and a zoom-permission
 * callback, then enter, update and exit. TransitionConditionsMet reports when a switch should
 * happen.
 */
using System;
using UnityEngine;

namespace RALVALOR.Game.Camera.States {
    public delegate void StrategyViewChangedHandler(bool inStrategyView);
    
    public interface ICameraState {
        void Initialize(IGameCamera gameCamera, MonoBehaviour monoBehaviour, Func<bool> canZoomFunc);
        void OnStateEnter();
        void OnStateExit();
        void OnStateUpdate();
        bool TransitionConditionsMet();
        Vector3 GetCurrentFocus();
    }
}
