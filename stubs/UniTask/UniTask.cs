// Stand-in for UniTask (Cysharp.Threading.Tasks.UniTask, UniTask<T>, UniTaskVoid): awaitable structs over a promise, see README.md.
using System;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks.CompilerServices;

namespace Cysharp.Threading.Tasks
{
    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly partial struct UniTask
    {
        // null: completed successfully.
        private readonly UniTaskCompletionSource _source;

        internal UniTask(UniTaskCompletionSource source)
        {
            _source = source;
        }

        internal bool IsFaultedOrCanceled => _source != null && (_source.Core.IsFaulted || _source.Core.IsCanceled);
        internal Exception Exception => _source?.Core.Exception;

        public Awaiter GetAwaiter() => new Awaiter(_source);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTaskCompletionSource _source;

            internal Awaiter(UniTaskCompletionSource source)
            {
                _source = source;
            }

            public bool IsCompleted => _source == null || _source.Core.IsCompleted;

            public void GetResult() => _source?.Core.ThrowIfNotSucceeded();

            public void OnCompleted(Action continuation)
            {
                if (_source == null) continuation();
                else _source.Core.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        // null: completed successfully with _result.
        private readonly UniTaskCompletionSource<T> _source;
        private readonly T _result;

        internal UniTask(UniTaskCompletionSource<T> source)
        {
            _source = source;
            _result = default;
        }

        internal UniTask(T result)
        {
            _source = null;
            _result = result;
        }

        public Awaiter GetAwaiter() => new Awaiter(this);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly UniTask<T> _task;

            internal Awaiter(UniTask<T> task)
            {
                _task = task;
            }

            public bool IsCompleted => _task._source == null || _task._source.Core.IsCompleted;

            public T GetResult() => _task._source == null ? _task._result : _task._source.GetResult();

            public void OnCompleted(Action continuation)
            {
                if (_task._source == null) continuation();
                else _task._source.Core.OnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation) => OnCompleted(continuation);
        }
    }

    // What an `async UniTaskVoid` method returns: nothing to await; its exceptions are logged.
    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        public void Forget()
        {
        }
    }
}
