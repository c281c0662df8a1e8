// Stand-in for UniRx (UniRx.Disposable, CompositeDisposable, DisposableExtensions.AddTo): see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = System.Reactive.Disposables.Disposable.Empty;

        public static IDisposable Create(Action disposeAction) => System.Reactive.Disposables.Disposable.Create(disposeAction);
    }

    // Disposes what it holds on Dispose (and whatever is added afterwards at once); Clear disposes and empties
    // but stays usable. Hands on to System.Reactive's CompositeDisposable.
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        private readonly System.Reactive.Disposables.CompositeDisposable _inner;

        public CompositeDisposable()
        {
            _inner = new System.Reactive.Disposables.CompositeDisposable();
        }

        public CompositeDisposable(params IDisposable[] disposables)
        {
            _inner = new System.Reactive.Disposables.CompositeDisposable(disposables);
        }

        public int Count => _inner.Count;
        public bool IsReadOnly => false;
        public bool IsDisposed => _inner.IsDisposed;

        public void Add(IDisposable item) => _inner.Add(item);
        public bool Remove(IDisposable item) => _inner.Remove(item);
        public void Clear() => _inner.Clear();
        public bool Contains(IDisposable item) => _inner.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => _inner.CopyTo(array, arrayIndex);
        public void Dispose() => _inner.Dispose();
        public IEnumerator<IDisposable> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException(nameof(disposable));
            if (container == null) throw new ArgumentNullException(nameof(container));
            container.Add(disposable);
            return disposable;
        }

        // Disposed when the GameObject is destroyed (at once if it already is).
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException(nameof(disposable));
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            // UniRx also checks here whether the GameObject is inactive in the hierarchy and, if
            // so, watches it from an end-of-frame coroutine, because Unity calls OnDestroy only on
            // objects that were once active; this stub adds no such watch.
            ObservableDestroyTrigger trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException(nameof(disposable));
            if (gameObjectComponent == null)
            {
                disposable.Dispose();
                return disposable;
            }
            return AddTo(disposable, gameObjectComponent.gameObject);
        }
    }
}
