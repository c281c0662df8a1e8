// Stand-in for UniRx (its MainThreadDispatcher's frame loop): runs UniRx's per-frame work from UnityEngine.PlayerLoop, see README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    // Items are polled once per frame in PlayerLoop.Update (or LateUpdate) on the main thread until they return false.
    // An item added while the loop runs is first polled in the next frame. An item that throws is logged and dropped.
    internal static class FrameLoop
    {
        private static readonly Runner UpdateRunner = new Runner();
        private static readonly Runner LateUpdateRunner = new Runner();
        private static readonly object Gate = new object();
        private static bool _hooked;

        public static void AddUpdate(Func<bool> item) => Add(UpdateRunner, item);

        public static void AddLateUpdate(Func<bool> item) => Add(LateUpdateRunner, item);

        private static void Add(Runner runner, Func<bool> item)
        {
            lock (Gate)
            {
                if (!_hooked)
                {
                    _hooked = true;
                    PlayerLoop.Update += UpdateRunner.Run;
                    PlayerLoop.LateUpdate += LateUpdateRunner.Run;
                }
                runner.Added.Add(item);
            }
        }

        private sealed class Runner
        {
            public readonly List<Func<bool>> Added = new List<Func<bool>>();
            private readonly List<Func<bool>> _items = new List<Func<bool>>();

            public void Run()
            {
                lock (Gate)
                {
                    _items.AddRange(Added);
                    Added.Clear();
                }
                int kept = 0;
                for (int i = 0; i < _items.Count; i++)
                {
                    Func<bool> item = _items[i];
                    bool keep;
                    try
                    {
                        keep = item();
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                        keep = false;
                    }
                    if (keep) _items[kept++] = item;
                }
                _items.RemoveRange(kept, _items.Count - kept);
            }
        }
    }
}
