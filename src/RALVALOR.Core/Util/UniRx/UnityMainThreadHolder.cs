using System;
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

        public static void Run(Action action)
        {
            if (_mainThread == null || _mainContext == null || Thread.CurrentThread == _mainThread)
            {
                action();
            }
            else
            {
                _mainContext.Post(_ => action(), null);
            }
        }
    }
}
