// Stand-in for UniRx (its MainThreadDispatcher's frame loop): runs UniRx's per-frame work from UnityEngine.PlayerLoop, see README.md.
using System;
using UnityEngine;

namespace UniRx
{
    // Items are polled once per frame in PlayerLoop.Update on the main thread until they return false.
    internal static class FrameLoop
    {
        private static readonly FramePoller UpdatePoller = new FramePoller(run => PlayerLoop.Update += run);

        public static void AddUpdate(Func<bool> item) => UpdatePoller.Add(item);
    }
}
