/*
 * Base for camera states. Initialize must precede any other use; it gives a state the shared
 * camera, a MonoBehaviour to run coroutines on, and a function whose result CannotZoom returns.
 * Subclasses supply enter, exit, update, the transition test and the focus.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RALVALOR.Game.Camera.States
{
  public abstract class CameraState : ICameraState
  {
    private MonoBehaviour _monoBehaviour = default!;
    private Func<bool> _cannotZoomFunc = default!;

    public void Initialize(IGameCamera gameCamera, MonoBehaviour monoBehaviour, Func<bool> canZoomFunc)
    {
      GameCamera = gameCamera;
      _monoBehaviour = monoBehaviour;
      _cannotZoomFunc = canZoomFunc;
    }

    public abstract void OnStateEnter();
    public abstract void OnStateExit();

    public abstract void OnStateUpdate();
    public abstract bool TransitionConditionsMet();
    public abstract Vector3 GetCurrentFocus();

    protected IGameCamera GameCamera { get; private set; } = default!;

    /// <summary>
    /// The cursor is projected into the world through the shared camera each time this is read.
    /// </summary>
    protected Vector3 CursorWorldPosition => GameCamera.ScreenToWorldPoint(Input.mousePosition);

    protected bool CannotZoom => _cannotZoomFunc.Invoke();

    protected void StartCoroutine(IEnumerator coroutine) => _monoBehaviour.StartCoroutine(coroutine);

    protected void StopCoroutine(IEnumerator coroutine) => _monoBehaviour.StopCoroutine(coroutine);
  }
}
