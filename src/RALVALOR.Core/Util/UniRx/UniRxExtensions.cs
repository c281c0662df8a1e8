using System;
using System.Runtime.CompilerServices;
using UniRx;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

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
        /// Hands the values on at once when they come on the main thread and none of the earlier ones waits, else on
        /// the main thread's next update, in the order they came.
        /// </summary>
        public static IObservable<T> SmartObserveOnMainThread<T>(this IObservable<T> source)
        {
            return Observable.Create<T>(observer =>
            {
                var waiting = new StrongBox<int>();
                return source.Subscribe(
                    value => UnityMainThreadHolder.Run(() => observer.OnNext(value), waiting),
                    error => UnityMainThreadHolder.Run(() => observer.OnError(error), waiting),
                    () => UnityMainThreadHolder.Run(observer.OnCompleted, waiting));
            });
        }

        /// <summary>
        /// Observes the texts made of the source's values, made again whenever the player picks another language.
        /// </summary>
        public static IObservable<TR> Localize<T, TR>(this IObservable<T> source, Func<T, TR> localize)
        {
            IObservable<Unit> localeChanged = Observable.FromEvent<Action<Locale>, Unit>(
                handler => _ => handler(Unit.Default),
                handler => LocalizationSettings.SelectedLocaleChanged += handler,
                handler => LocalizationSettings.SelectedLocaleChanged -= handler);
            return source.CombineLatest(localeChanged.StartWith(Unit.Default), (value, _) => value).Select(localize);
        }

        /// <summary>
        /// Observes the texts made when shown (tooltips) of the source's values: their lambdas have no type of their
        /// own to infer the result from.
        /// </summary>
        public static IObservable<Func<string>> Localize<T>(this IObservable<T> source, Func<T, Func<string>> localize)
        {
            return source.Localize<T, Func<string>>(localize);
        }

        /// <summary>
        /// Each item of the collection turned into another, kept in step with the collection.
        /// </summary>
        public static IReactiveCollectionView<TR> ReactiveSelect<T, TR>(this IReadOnlyReactiveCollection<T> source, Func<T, TR> selector)
        {
            return new ReactiveCollectionView<T, TR>(source, selector);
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
