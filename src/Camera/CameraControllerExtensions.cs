/*
 * Wraps the strategy camera state's two change events as bool streams. Subscribing attaches a
 * handler to the event and disposing detaches it. DistinctUntilChanged drops a value equal to the
 * previous one, so subscribers see only actual toggles.
 */
using System;
using RALVALOR.Game.Camera.States;
using UniRx;

namespace RALVALOR.Game.Camera
{
  public static class CameraControllerExtensions
  {
    public static IObservable<bool> OnStrategyViewMidChangedAsObservable(this ICameraController cameraController) =>
      Observable.FromEvent<StrategyViewChangedHandler, bool>(
        h => b => h(b),
        h => cameraController.StrategyCameraState.OnStrategyViewMidChanged += h,
        h => cameraController.StrategyCameraState.OnStrategyViewMidChanged -= h
      ).DistinctUntilChanged();

    public static IObservable<bool> OnStrategyViewStartChangedAsObservable(this ICameraController cameraController) =>
      Observable.FromEvent<StrategyViewChangedHandler, bool>(
        h => b => h(b),
        h => cameraController.StrategyCameraState.OnStrategyViewStartChanged += h,
        h => cameraController.StrategyCameraState.OnStrategyViewStartChanged -= h
      ).DistinctUntilChanged();
  }
}
