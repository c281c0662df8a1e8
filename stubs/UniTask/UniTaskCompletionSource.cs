// Stand-in for UniTask (Cysharp.Threading.Tasks.UniTaskCompletionSource, UniTaskCompletionSource<T>): the promise behind every UniTask, see README.md.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    // Completes once; continuations run at the completion, on the main thread (through PlayerLoop.Post when the
    // completion comes from another thread). A continuation registered after completion runs at once.
    internal sealed class PromiseCore
    {
        private const int Pending = 0, Succeeded = 1, Faulted = 2, Canceled = 3;

        private readonly object _gate = new object();
        private int _status;
        private ExceptionDispatchInfo _error;
        private List<Action> _continuations;

        public bool IsCompleted => Volatile.Read(ref _status) != Pending;
        public bool IsFaulted => Volatile.Read(ref _status) == Faulted;
        public bool IsCanceled => Volatile.Read(ref _status) == Canceled;
        public Exception Exception => _error?.SourceException;

        public bool TrySetResult() => TryComplete(Succeeded, null);

        // An OperationCanceledException makes the task canceled, not faulted.
        public bool TrySetException(Exception exception) =>
            TryComplete(exception is OperationCanceledException ? Canceled : Faulted, ExceptionDispatchInfo.Capture(exception));

        public bool TrySetCanceled(CancellationToken cancellationToken) =>
            TryComplete(Canceled, ExceptionDispatchInfo.Capture(new OperationCanceledException(cancellationToken)));

        private bool TryComplete(int status, ExceptionDispatchInfo error)
        {
            List<Action> continuations;
            lock (_gate)
            {
                if (_status != Pending) return false;
                _error = error;
                Volatile.Write(ref _status, status);
                continuations = _continuations;
                _continuations = null;
            }
            if (continuations != null)
            {
                foreach (Action continuation in continuations) Run(continuation);
            }
            return true;
        }

        public void OnCompleted(Action continuation)
        {
            lock (_gate)
            {
                if (_status == Pending)
                {
                    (_continuations ??= new List<Action>(1)).Add(continuation);
                    return;
                }
            }
            Run(continuation);
        }

        public void ThrowIfNotSucceeded()
        {
            switch (Volatile.Read(ref _status))
            {
                case Succeeded:
                    return;
                case Pending:
                    throw new InvalidOperationException("The UniTask has not completed yet.");
                default:
                    _error.Throw();
                    return;
            }
        }

        private static void Run(Action continuation)
        {
            // Off the main thread the continuation is handed to PlayerLoop.Post, while UniTask
            // runs a completion source's continuations directly on the thread that completes it.
            if (!PlayerLoop.IsMainThread)
            {
                PlayerLoop.Post(continuation);
                return;
            }
            try
            {
                continuation();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }
    }

    public class UniTaskCompletionSource
    {
        internal readonly PromiseCore Core = new PromiseCore();

        public UniTask Task => new UniTask(this);

        public bool TrySetResult() => Core.TrySetResult();
        public bool TrySetException(Exception exception) => Core.TrySetException(exception);
        public bool TrySetCanceled(CancellationToken cancellationToken = default) => Core.TrySetCanceled(cancellationToken);
    }

    public class UniTaskCompletionSource<T>
    {
        internal readonly PromiseCore Core = new PromiseCore();
        private T _result;

        public UniTask<T> Task => new UniTask<T>(this);

        public bool TrySetResult(T result)
        {
            if (Core.IsCompleted) return false;
            _result = result;
            return Core.TrySetResult();
        }

        public bool TrySetException(Exception exception) => Core.TrySetException(exception);
        public bool TrySetCanceled(CancellationToken cancellationToken = default) => Core.TrySetCanceled(cancellationToken);

        internal T GetResult()
        {
            Core.ThrowIfNotSucceeded();
            return _result;
        }
    }
}
