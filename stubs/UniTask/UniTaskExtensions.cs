// Stand-in for UniTask (Cysharp.Threading.Tasks.UniTaskExtensions.Forget, UnityAsyncExtensions.ToUniTask): see README.md.
using System;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public static class UniTaskExtensions
    {
        // Lets the task run on; a fault (not a cancellation) is logged with Debug.LogException.
        public static void Forget(this UniTask task)
        {
            UniTask.Awaiter awaiter = task.GetAwaiter();
            if (awaiter.IsCompleted)
            {
                Report(task);
                return;
            }
            awaiter.OnCompleted(() => Report(task));
        }

        private static void Report(UniTask task)
        {
            if (!task.IsFaultedOrCanceled) return;
            Exception exception = task.Exception;
            if (exception is OperationCanceledException) return;
            Debug.LogException(exception);
        }
    }

    public static class UnityAsyncExtensions
    {
        // Completes in the first phase of `timing` in which the operation is done, reporting its progress each frame.
        public static UniTask ToUniTask(this AsyncOperation asyncOperation, IProgress<float> progress = null,
            PlayerLoopTiming timing = PlayerLoopTiming.Update, CancellationToken cancellationToken = default)
        {
            if (asyncOperation == null) throw new ArgumentNullException(nameof(asyncOperation));
            if (cancellationToken.IsCancellationRequested)
            {
                var canceled = new UniTaskCompletionSource();
                canceled.TrySetCanceled(cancellationToken);
                return canceled.Task;
            }
            if (asyncOperation.isDone) return UniTask.CompletedTask;
            var promise = new UniTaskCompletionSource();
            TaskLoop.Add(timing, () =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    promise.TrySetCanceled(cancellationToken);
                    return false;
                }
                progress?.Report(asyncOperation.progress);
                if (!asyncOperation.isDone) return true;
                promise.TrySetResult();
                return false;
            });
            return promise.Task;
        }
    }
}
