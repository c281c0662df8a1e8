using System;
using UniRx;

namespace RALVALOR.Core.Util.UniRx
{
    public static class UniRxExtensions
    {
        public static void AddToProject(this IDisposable disposable)
        {
            ProjectDisposable.Add(disposable);
        }

        public static void AddToScene(this IDisposable disposable)
        {
            SceneDisposable.Add(disposable);
        }

        /// <summary>
        /// Hands the values on at once when they come on the main thread, else on the main thread's next update.
        /// </summary>
        public static IObservable<T> SmartObserveOnMainThread<T>(this IObservable<T> source)
        {
            return Observable.Create<T>(observer => source.Subscribe(
                value => UnityMainThreadHolder.Run(() => observer.OnNext(value)),
                error => UnityMainThreadHolder.Run(() => observer.OnError(error)),
                () => UnityMainThreadHolder.Run(observer.OnCompleted)));
        }

        /// <summary>
        /// Hands on the values that the model raises during a tick in step with the frames: on the main thread.
        /// </summary>
        public static IObservable<T> SynchronizeWithTick<T>(this IObservable<T> source)
        {
            return source.SmartObserveOnMainThread();
        }
    }
}
