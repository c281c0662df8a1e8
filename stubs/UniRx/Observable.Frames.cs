// Stand-in for UniRx (UniRx.Observable's frame-based observables): driven from UnityEngine.PlayerLoop, see README.md.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    /// <summary>
    /// In UniRx, FixedUpdate and EndOfFrame make an operator count and push at those points of the
    /// frame, but the ThrottleFrame overload here ignores this value, so it counts and pushes in
    /// the Update phase.
    /// </summary>
    public enum FrameCountType
    {
        Update,
        FixedUpdate,
        EndOfFrame
    }

    public static partial class Observable
    {
        // 0, 1, 2, ... once per frame in PlayerLoop.Update, starting with the next Update phase.
        public static IObservable<long> EveryUpdate() => EveryFrame(FrameLoop.AddUpdate);

        private static IObservable<long> EveryFrame(Action<Func<bool>> add) =>
            Rx.Create<long>(observer =>
            {
                var cancel = new BooleanDisposable();
                long count = 0;
                add(() =>
                {
                    if (cancel.IsDisposed) return false;
                    observer.OnNext(count++);
                    return true;
                });
                return cancel;
            });

        // Unit in the Update phase of the next frame, then completes.
        public static IObservable<Unit> NextFrame() => Rx.Select(TimerFrame(1), _ => Unit.Default);

        // 0 in the Update phase dueTimeFrameCount frames later, then completes.
        public static IObservable<long> TimerFrame(int dueTimeFrameCount) =>
            Rx.Create<long>(observer =>
            {
                var cancel = new BooleanDisposable();
                int dueFrame = Time.frameCount + Math.Max(0, dueTimeFrameCount);
                FrameLoop.AddUpdate(() =>
                {
                    if (cancel.IsDisposed) return false;
                    if (Time.frameCount < dueFrame) return true;
                    observer.OnNext(0L);
                    observer.OnCompleted();
                    return false;
                });
                return cancel;
            });

        // Pushes each notification frameCount frames later, in the Update phase, keeping the order.
        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount) =>
            Rx.Create<T>(observer =>
            {
                var cancel = new BooleanDisposable();
                var queue = new Queue<(int DueFrame, Action Notify)>();
                bool polling = false;

                bool Poll()
                {
                    while (true)
                    {
                        Action notify;
                        lock (queue)
                        {
                            if (cancel.IsDisposed || queue.Count == 0)
                            {
                                polling = false;
                                return false;
                            }
                            if (Time.frameCount < queue.Peek().DueFrame) return true;
                            notify = queue.Dequeue().Notify;
                        }
                        notify();
                    }
                }

                void Push(Action notify)
                {
                    lock (queue)
                    {
                        queue.Enqueue((Time.frameCount + Math.Max(0, frameCount), notify));
                        if (polling) return;
                        polling = true;
                    }
                    FrameLoop.AddUpdate(Poll);
                }

                IDisposable subscription = source.Subscribe(
                    System.Reactive.Observer.Create<T>(
                        value => Push(() => observer.OnNext(value)),
                        error => Push(() => observer.OnError(error)),
                        () => Push(observer.OnCompleted)));
                return StableCompositeDisposable.Create(cancel, subscription);
            });

        // The stand-in runs one FixedUpdate in every frame, so frames count alike whatever their kind.
        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType) =>
            source.ThrottleFrame(frameCount);

        // Pushes the latest value once frameCount frames passed without a new one (on completion at once).
        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount) =>
            Rx.Create<T>(observer =>
            {
                var cancel = new BooleanDisposable();
                object gate = new object();
                T latest = default;
                bool hasValue = false;
                bool polling = false;
                int dueFrame = 0;

                bool Poll()
                {
                    lock (gate)
                    {
                        if (cancel.IsDisposed || !hasValue)
                        {
                            polling = false;
                            return false;
                        }
                        if (Time.frameCount < dueFrame) return true;
                        hasValue = false;
                        polling = false;
                    }
                    observer.OnNext(latest);
                    return false;
                }

                IDisposable subscription = source.Subscribe(
                    System.Reactive.Observer.Create<T>(
                        value =>
                        {
                            lock (gate)
                            {
                                latest = value;
                                hasValue = true;
                                dueFrame = Time.frameCount + Math.Max(0, frameCount);
                                if (polling) return;
                                polling = true;
                            }
                            FrameLoop.AddUpdate(Poll);
                        },
                        error =>
                        {
                            lock (gate) hasValue = false;
                            observer.OnError(error);
                        },
                        () =>
                        {
                            bool push;
                            lock (gate)
                            {
                                push = hasValue;
                                hasValue = false;
                            }
                            if (push) observer.OnNext(latest);
                            observer.OnCompleted();
                        }));
                return StableCompositeDisposable.Create(cancel, subscription);
            });
    }
}
