// Stand-in for UniRx (UniRx.Observable operators, ObservableExtensions.Subscribe): hands on to System.Reactive, see README.md.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // Factories

        public static IObservable<T> Return<T>(T value) => Rx.Return(value, ImmediateScheduler.Instance);

        public static IObservable<T> Empty<T>() => Rx.Empty<T>(ImmediateScheduler.Instance);

        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);

        // The handler is added when the first observer subscribes and removed when the last one leaves
        // (at once, on the subscribing thread).
        public static IObservable<TEventArgs> FromEvent<TDelegate, TEventArgs>(Func<Action<TEventArgs>, TDelegate> conversion,
            Action<TDelegate> addHandler, Action<TDelegate> removeHandler) =>
            Rx.FromEvent(conversion, addHandler, removeHandler, ImmediateScheduler.Instance);

        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(sources);

        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources) => Rx.Merge(sources);

        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds)
        {
            var all = new IObservable<T>[seconds.Length + 1];
            all[0] = first;
            Array.Copy(seconds, 0, all, 1, seconds.Length);
            return Rx.Merge(all);
        }

        public static IObservable<IList<T>> CombineLatest<T>(params IObservable<T>[] sources) => Rx.CombineLatest(sources);

        public static IObservable<TR> CombineLatest<TL, TR2, TR>(this IObservable<TL> left, IObservable<TR2> right, Func<TL, TR2, TR> selector) =>
            Rx.CombineLatest(left, right, selector);

        public static IObservable<TR> CombineLatest<T1, T2, T3, TR>(this IObservable<T1> source1, IObservable<T2> source2,
            IObservable<T3> source3, Func<T1, T2, T3, TR> resultSelector) =>
            Rx.CombineLatest(source1, source2, source3, resultSelector);

        public static IObservable<TR> CombineLatest<T1, T2, T3, T4, TR>(this IObservable<T1> source1, IObservable<T2> source2,
            IObservable<T3> source3, IObservable<T4> source4, Func<T1, T2, T3, T4, TR> resultSelector) =>
            Rx.CombineLatest(source1, source2, source3, source4, resultSelector);

        // Operators

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Rx.Select(source, selector);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);

        // The first value, then completes (an error if the source completes empty).
        public static IObservable<T> First<T>(this IObservable<T> source) => Rx.FirstAsync(source);

        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, ImmediateScheduler.Instance, value);

        public static IObservable<T> StartWith<T>(this IObservable<T> source, params T[] values) => Rx.StartWith(source, ImmediateScheduler.Instance, values);

        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Rx.Switch(sources);

        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count) => Rx.Buffer(source, count);

        public static IObservable<Pair<T>> Pairwise<T>(this IObservable<T> source) =>
            Rx.Select(Rx.Where(Rx.Buffer(source, 2, 1), pair => pair.Count == 2), pair => new Pair<T>(pair[0], pair[1]));

        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => Rx.Select(source, _ => Unit.Default);

        // Time-based operators: on the game-time schedulers (PlayerLoop.Update), Scheduler.MainThread by default.

        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, Scheduler.ToRx(Scheduler.MainThread));

        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, Scheduler.ToRx(Scheduler.MainThread));

        /// <summary>
        /// Scheduler.ToRx throws ArgumentException here for a scheduler that is not also a
        /// System.Reactive scheduler, unlike UniRx, whose Delay takes any of its schedulers.
        /// Scheduler.MainThread and MainThreadIgnoreTimeScale pass.
        /// </summary>
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler) =>
            Rx.Delay(source, dueTime, Scheduler.ToRx(scheduler));

        // Pushes a value once no other value followed it for dueTime.
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) =>
            Rx.Throttle(source, dueTime, Scheduler.ToRx(Scheduler.MainThread));
    }

    public readonly struct Pair<T> : IEquatable<Pair<T>>
    {
        public Pair(T previous, T current)
        {
            Previous = previous;
            Current = current;
        }

        public T Previous { get; }
        public T Current { get; }

        public bool Equals(Pair<T> other) =>
            EqualityComparer<T>.Default.Equals(Previous, other.Previous) && EqualityComparer<T>.Default.Equals(Current, other.Current);
        public override bool Equals(object obj) => obj is Pair<T> other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Previous, Current);
        public override string ToString() => $"({Previous}, {Current})";
    }

    public static class ObservableExtensions
    {
        // An error without an onError handler is rethrown (as UniRx does).
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) =>
            System.ObservableExtensions.Subscribe(source, onNext);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            System.ObservableExtensions.Subscribe(source, onNext, onError, onCompleted);
    }
}
