using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Zenject;

namespace RALVALOR.Core.Util.UniRx
{
    /// <summary>
    /// Remembers Unity's main thread and its synchronization context, so that values can be handed on there.
    /// </summary>
    public class UnityMainThreadHolder : IInitializable
    {
        private static Thread _mainThread;
        private static SynchronizationContext _mainContext;

        public void Initialize()
        {
            _mainThread = Thread.CurrentThread;
            _mainContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// Runs the action at once on the main thread, unless an action posted before with the same count of waiting
        /// ones has yet to run: then it is posted after them.
        /// </summary>
        public static void Run(Action action, StrongBox<int> waiting)
        {
            lock (waiting)
            {
                if (_mainThread != null && _mainContext != null &&
                    (Thread.CurrentThread != _mainThread || waiting.Value > 0))
                {
                    waiting.Value++;
                    _mainContext.Post(_ =>
                    {
                        lock (waiting)
                        {
                            waiting.Value--;
                        }

                        action();
                    }, null);
                    return;
                }
            }

            action();
        }
    }
}
