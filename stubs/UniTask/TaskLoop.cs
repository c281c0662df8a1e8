// Stand-in for UniTask (its PlayerLoopHelper): polls UniTask's waits from UnityEngine.PlayerLoop, see README.md.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    // Items are polled once per frame in the PlayerLoop phase of their timing (Update; EndOfFrame)
    // on the main thread until they return false. An item added while its phase runs is first polled in the next frame.
    internal static class TaskLoop
    {
        private static readonly object Gate = new object();
        private static readonly Runner UpdateRunner = new Runner();
        private static readonly Runner EndOfFrameRunner = new Runner();
        private static bool _hooked;

        public static void Add(PlayerLoopTiming timing, Func<bool> item) => Add(UpdateRunner, item);

        public static void AddEndOfFrame(Func<bool> item) => Add(EndOfFrameRunner, item);

        private static void Add(Runner runner, Func<bool> item)
        {
            lock (Gate)
            {
                if (!_hooked)
                {
                    _hooked = true;
                    PlayerLoop.Update += UpdateRunner.Run;
                    PlayerLoop.EndOfFrame += EndOfFrameRunner.Run;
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
