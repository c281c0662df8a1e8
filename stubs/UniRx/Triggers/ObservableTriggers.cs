// Stand-in for UniRx (UniRx.Triggers: ObservableDestroyTrigger, OnDisableAsObservable): hidden MonoBehaviours on the GameObject, see README.md.
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using UnityEngine;

namespace UniRx.Triggers
{
    // Disposes what AddTo(gameObject) gave it when the GameObject is destroyed. Unity sends no OnDestroy to a component
    // that never woke (its GameObject never active), so until it wakes the frame loop watches for the destroy.
    internal sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        [NonSerialized] private List<IDisposable> _disposables;
        [NonSerialized] private bool _awake;
        [NonSerialized] private bool _monitored;
        [NonSerialized] private bool _called;

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (_called)
            {
                disposable.Dispose();
                return;
            }
            (_disposables ??= new List<IDisposable>()).Add(disposable);
            if (_awake || _monitored) return;
            _monitored = true;
            GameObject owner = gameObject;
            FrameLoop.AddUpdate(() =>
            {
                if (_awake || _called) return false;
                if (owner != null) return true;
                OnDestroy();
                return false;
            });
        }

        private void Awake() => _awake = true;

        private void OnDestroy()
        {
            if (_called) return;
            _called = true;
            List<IDisposable> disposables = _disposables;
            _disposables = null;
            if (disposables == null) return;
            foreach (IDisposable disposable in disposables)
            {
                try
                {
                    disposable.Dispose();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }

    // Pushes Unit from OnDisable; completes when the GameObject is destroyed.
    internal sealed class ObservableDisableTrigger : MonoBehaviour
    {
        [NonSerialized] private System.Reactive.Subjects.Subject<Unit> _onDisable;

        private void OnDisable() => _onDisable?.OnNext(Unit.Default);

        private void OnDestroy()
        {
            _onDisable?.OnCompleted();
            _onDisable = null;
        }

        public IObservable<Unit> OnDisableAsObservable() => (_onDisable ??= new System.Reactive.Subjects.Subject<Unit>()).AsObservable();
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnDisableAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return Observable.Empty<Unit>();
            ObservableDisableTrigger trigger = gameObject.GetComponent<ObservableDisableTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDisableTrigger>();
            return trigger.OnDisableAsObservable();
        }
    }
}
