// Stand-in for UniTask (its PlayerLoopHelper): polls UniTask's waits from UnityEngine.PlayerLoop, see README.md.
using System;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    // Items are polled once per frame in the PlayerLoop phase of their timing (Update; EndOfFrame)
    // on the main thread until they return false.
    internal static class TaskLoop
    {
        private static readonly FramePoller UpdatePoller = new FramePoller(run => PlayerLoop.Update += run);
        private static readonly FramePoller EndOfFramePoller = new FramePoller(run => PlayerLoop.EndOfFrame += run);

        public static void Add(PlayerLoopTiming timing, Func<bool> item) => UpdatePoller.Add(item);

        public static void AddEndOfFrame(Func<bool> item) => EndOfFramePoller.Add(item);
    }
}
