/*
 * Turns a controller's OnUIDestroyed event into an observable that emits the controller itself.
 * The handler is attached per subscriber and removed when that subscription is disposed.
 */
using System;
using UniRx;

namespace RALVALOR.Game.UI
{
    public static class ControllerExtensions
    {
        public static IObservable<T> OnDestroyedAsObservable<T>(this T controller)
            where T : Controller
        {
            return Observable.FromEvent<UIDestroyedHandler, T>(
                h => () => h(controller),
                h => controller.OnUIDestroyed += h,
                h => controller.OnUIDestroyed -= h
            );
        }
    }
}
