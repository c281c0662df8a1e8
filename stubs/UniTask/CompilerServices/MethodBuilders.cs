// Stand-in for UniTask (Cysharp.Threading.Tasks.CompilerServices: the async method builders of UniTask, UniTask<T>, UniTaskVoid), see README.md.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks.CompilerServices
{
    // Holds the state machine once the method first awaits something unfinished; its MoveNext is the continuation.
    internal sealed class StateMachineRunner<TStateMachine> where TStateMachine : IAsyncStateMachine
    {
        public TStateMachine StateMachine;
        public readonly Action MoveNext;

        public StateMachineRunner()
        {
            MoveNext = Run;
        }

        private void Run() => StateMachine.MoveNext();
    }

    public struct AsyncUniTaskMethodBuilder
    {
        private UniTaskCompletionSource _promise;
        private Action _moveNext;
        private Exception _syncException;

        public static AsyncUniTaskMethodBuilder Create() => default;

        public UniTask Task
        {
            get
            {
                if (_promise != null) return _promise.Task;
                if (_syncException == null) return default;
                var failed = new UniTaskCompletionSource();
                failed.TrySetException(_syncException);
                return failed.Task;
            }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult() => _promise?.TrySetResult();

        public void SetException(Exception exception)
        {
            if (_promise != null) _promise.TrySetException(exception);
            else _syncException = exception;
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            EnsureRunner(ref stateMachine);
            awaiter.OnCompleted(_moveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            EnsureRunner(ref stateMachine);
            awaiter.UnsafeOnCompleted(_moveNext);
        }

        // The promise and runner are set on this builder before the state machine (which holds it) is copied into the runner.
        private void EnsureRunner<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            if (_moveNext != null) return;
            _promise ??= new UniTaskCompletionSource();
            var runner = new StateMachineRunner<TStateMachine>();
            _moveNext = runner.MoveNext;
            runner.StateMachine = stateMachine;
        }
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        private UniTaskCompletionSource<T> _promise;
        private Action _moveNext;
        private Exception _syncException;
        private T _result;

        public static AsyncUniTaskMethodBuilder<T> Create() => default;

        public UniTask<T> Task
        {
            get
            {
                if (_promise != null) return _promise.Task;
                if (_syncException == null) return new UniTask<T>(_result);
                var failed = new UniTaskCompletionSource<T>();
                failed.TrySetException(_syncException);
                return failed.Task;
            }
        }

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult(T result)
        {
            if (_promise != null) _promise.TrySetResult(result);
            else _result = result;
        }

        public void SetException(Exception exception)
        {
            if (_promise != null) _promise.TrySetException(exception);
            else _syncException = exception;
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            EnsureRunner(ref stateMachine);
            awaiter.OnCompleted(_moveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            EnsureRunner(ref stateMachine);
            awaiter.UnsafeOnCompleted(_moveNext);
        }

        private void EnsureRunner<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            if (_moveNext != null) return;
            _promise ??= new UniTaskCompletionSource<T>();
            var runner = new StateMachineRunner<TStateMachine>();
            _moveNext = runner.MoveNext;
            runner.StateMachine = stateMachine;
        }
    }

    // Fire and forget: an exception (but a cancellation) is logged with Debug.LogException.
    public struct AsyncUniTaskVoidMethodBuilder
    {
        private Action _moveNext;

        public static AsyncUniTaskVoidMethodBuilder Create() => default;

        public UniTaskVoid Task => default;

        public void Start<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine => stateMachine.MoveNext();

        public void SetStateMachine(IAsyncStateMachine stateMachine)
        {
        }

        public void SetResult()
        {
        }

        public void SetException(Exception exception)
        {
            // Cancellations are always dropped and every other exception goes straight to
            // Debug.LogException here, whereas UniTask passes them to UniTaskScheduler, whose
            // handler and cancellation setting can be changed.
            if (exception is OperationCanceledException) return;
            Debug.LogException(exception);
        }

        public void AwaitOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : INotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            EnsureRunner(ref stateMachine);
            awaiter.OnCompleted(_moveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TStateMachine>(ref TAwaiter awaiter, ref TStateMachine stateMachine)
            where TAwaiter : ICriticalNotifyCompletion where TStateMachine : IAsyncStateMachine
        {
            EnsureRunner(ref stateMachine);
            awaiter.UnsafeOnCompleted(_moveNext);
        }

        private void EnsureRunner<TStateMachine>(ref TStateMachine stateMachine) where TStateMachine : IAsyncStateMachine
        {
            if (_moveNext != null) return;
            var runner = new StateMachineRunner<TStateMachine>();
            _moveNext = runner.MoveNext;
            runner.StateMachine = stateMachine;
        }
    }
}
