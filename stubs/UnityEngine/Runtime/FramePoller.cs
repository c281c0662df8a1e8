// Stand-in for Unity's player loop systems that libraries insert: polls work once a frame; see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: items polled once a frame, in the player-loop phase the poller is hooked into, on the main
    /// thread, until they return false. An item added while the phase runs is first polled in the next frame; an item
    /// that throws is logged and dropped. UniRx's and UniTask's stand-ins run their per-frame work through it.
    /// </summary>
    public sealed class FramePoller
    {
        private readonly object _gate = new object();
        private readonly List<Func<bool>> _added = new List<Func<bool>>();
        private readonly List<Func<bool>> _items = new List<Func<bool>>();

        /// <param name="hook">hooks the poller's run into a phase, e.g. <c>run => PlayerLoop.Update += run</c></param>
        public FramePoller(Action<Action> hook)
        {
            hook(Run);
        }

        public void Add(Func<bool> item)
        {
            lock (_gate)
            {
                _added.Add(item);
            }
        }

        private void Run()
        {
            lock (_gate)
            {
                _items.AddRange(_added);
                _added.Clear();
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
