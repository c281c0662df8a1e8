// Stand-in for UniRx (UniRx.IScheduler, UniRx.Scheduler.MainThread*): game-time schedulers on the player loop, see README.md.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using UnityEngine;

namespace UniRx
{
    // UniRx's scheduler type; the UniRx schedulers are also System.Reactive schedulers, which the time-based
    // operators hand on to.
    public interface IScheduler
    {
    }

    public static class Scheduler
    {
        // Game time (Time.time): pauses with Time.timeScale = 0.
        public static readonly IScheduler MainThread = new GameTimeScheduler(false);

        // Unscaled game time (Time.unscaledTime).
        public static readonly IScheduler MainThreadIgnoreTimeScale = new GameTimeScheduler(true);

        internal static System.Reactive.Concurrency.IScheduler ToRx(IScheduler scheduler) =>
            scheduler as System.Reactive.Concurrency.IScheduler
            ?? throw new ArgumentException("not a UniRx scheduler of this stand-in", nameof(scheduler));
    }

    // Runs the scheduled actions in PlayerLoop.Update on the main thread once their due game time has come
    // (never on thread-pool timers), in due order; an action scheduled while they run that is already due runs in the
    // same frame. Now is the game time as a DateTimeOffset.
    internal sealed class GameTimeScheduler : IScheduler, System.Reactive.Concurrency.IScheduler
    {
        private const double Slack = 1e-5; // float game time: a hair of slack
        private const int MaxPassesPerFrame = 100;
        private static readonly DateTimeOffset Epoch = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        private readonly bool _ignoreTimeScale;
        private readonly object _gate = new object();
        private readonly List<Item> _items = new List<Item>();
        private long _nextOrder;
        private bool _hooked;

        public GameTimeScheduler(bool ignoreTimeScale)
        {
            _ignoreTimeScale = ignoreTimeScale;
        }

        // Game time rounded to 0.1 ms, so that the float noise of Time.time does not make System.Reactive's operators
        // (which measure with Now) wait a frame longer.
        private double Seconds => Math.Round(_ignoreTimeScale ? Time.unscaledTime : Time.time, 4);

        public DateTimeOffset Now => Epoch + TimeSpan.FromTicks((long)Math.Round(Seconds * TimeSpan.TicksPerSecond));

        public IDisposable Schedule<TState>(TState state, Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> action) =>
            Schedule(state, TimeSpan.Zero, action);

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> action) =>
            Schedule(state, dueTime - Now, action);

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<System.Reactive.Concurrency.IScheduler, TState, IDisposable> action)
        {
            var item = new Item(Seconds + Math.Max(0d, dueTime.TotalSeconds), () => action(this, state));
            lock (_gate)
            {
                item.Order = _nextOrder++;
                _items.Add(item);
                if (!_hooked)
                {
                    _hooked = true;
                    FrameLoop.AddUpdate(Tick);
                }
            }
            return item;
        }

        private bool Tick()
        {
            for (int pass = 0; pass < MaxPassesPerFrame; pass++)
            {
                List<Item> due;
                lock (_gate)
                {
                    double now = Seconds + Slack;
                    due = _items.FindAll(item => item.Due <= now);
                    if (due.Count == 0) break;
                    _items.RemoveAll(item => item.Due <= now);
                }
                due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Order.CompareTo(b.Order));
                foreach (Item item in due)
                {
                    try
                    {
                        item.Invoke();
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }
            return true;
        }

        private sealed class Item : IDisposable
        {
            private readonly SingleAssignmentDisposable _work = new SingleAssignmentDisposable();
            private Func<IDisposable> _action;

            public Item(double due, Func<IDisposable> action)
            {
                Due = due;
                _action = action;
            }

            public double Due { get; }
            public long Order { get; set; }

            public void Invoke()
            {
                Func<IDisposable> action = _action;
                _action = null;
                if (action != null && !_work.IsDisposed) _work.Disposable = action();
            }

            public void Dispose()
            {
                _action = null;
                _work.Dispose();
            }
        }
    }
}
