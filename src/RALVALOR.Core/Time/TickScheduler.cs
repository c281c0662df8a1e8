using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Time
{
    /// <summary>
    /// Work that the world schedules during a tick (on its own thread) for the main thread, run in the order it was
    /// scheduled when the tick is over.
    /// </summary>
    public class TickScheduler
    {
        public static TickScheduler Instance { get; } = new();

        private readonly Queue<Action> _actions = new();

        public void Schedule(Action action)
        {
            lock (_actions)
            {
                _actions.Enqueue(action);
            }
        }

        /// <summary>
        /// Runs the work scheduled so far; work that it schedules in turn waits for the next call.
        /// </summary>
        public void ExecuteAll()
        {
            Action[] actions;
            lock (_actions)
            {
                actions = _actions.ToArray();
                _actions.Clear();
            }

            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
