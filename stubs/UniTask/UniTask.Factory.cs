// Stand-in for UniTask (Cysharp.Threading.Tasks.UniTask's static members: waits on the player loop, WhenAll, Void...), see README.md.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public readonly partial struct UniTask
    {
        public static UniTask CompletedTask => default;

        public static UniTask<T> FromResult<T>(T value) => new UniTask<T>(value);

        // Runs asyncAction and forgets it (its exceptions are logged).
        public static void Void(Func<UniTaskVoid> asyncAction) => asyncAction().Forget();

        // Completes in the Update phase of the next frame.
        public static UniTask NextFrame(CancellationToken cancellationToken = default)
        {
            int startFrame = Time.frameCount;
            return Poll(PlayerLoopTiming.Update, cancellationToken, () => Time.frameCount > startFrame);
        }

        // Completes delayFrameCount frames later (0: in the next phase of `timing`).
        public static UniTask DelayFrame(int delayFrameCount, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            if (delayFrameCount < 0) throw new ArgumentOutOfRangeException(nameof(delayFrameCount));
            int dueFrame = Time.frameCount + delayFrameCount;
            return Poll(delayTiming, cancellationToken, () => Time.frameCount >= dueFrame);
        }

        // Game time: sums Time.deltaTime (Time.unscaledDeltaTime if ignoreTimeScale) of the frames after this one.
        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default) =>
            Delay(TimeSpan.FromMilliseconds(millisecondsDelay), ignoreTimeScale, delayTiming, cancellationToken);

        public static UniTask Delay(TimeSpan delayTimeSpan, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            if (delayTimeSpan < TimeSpan.Zero) throw new ArgumentOutOfRangeException(nameof(delayTimeSpan));
            double delay = delayTimeSpan.TotalSeconds;
            int startFrame = Time.frameCount;
            double elapsed = 0d;
            return Poll(delayTiming, cancellationToken, () =>
            {
                if (Time.frameCount == startFrame) return delay <= 0d;
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                return elapsed + 1e-6 >= delay;
            });
        }

        public static UniTask WaitForSeconds(float duration, bool ignoreTimeScale = false, PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default) =>
            Delay(TimeSpan.FromSeconds(Math.Max(0f, duration)), ignoreTimeScale, delayTiming, cancellationToken);

        // Completes at the next PlayerLoop.EndOfFrame.
        public static UniTask WaitForEndOfFrame(MonoBehaviour coroutineRunner, CancellationToken cancellationToken = default)
        {
            // coroutineRunner is ignored in this stub, which registers the wait on
            // PlayerLoop.EndOfFrame; UniTask starts a coroutine on that MonoBehaviour that yields
            // WaitForEndOfFrame.
            if (cancellationToken.IsCancellationRequested) return Canceled(cancellationToken);
            var promise = new UniTaskCompletionSource();
            TaskLoop.AddEndOfFrame(() =>
            {
                if (cancellationToken.IsCancellationRequested) promise.TrySetCanceled(cancellationToken);
                else promise.TrySetResult();
                return false;
            });
            return promise.Task;
        }

        // Checks the predicate in each phase of `timing`, starting with the next one.
        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default)
        {
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));
            return Poll(timing, cancellationToken, predicate);
        }

        private static UniTask Canceled(CancellationToken cancellationToken)
        {
            var promise = new UniTaskCompletionSource();
            promise.TrySetCanceled(cancellationToken);
            return promise.Task;
        }

        // Polls `done` once per phase of `timing` (from the next phase on) until it returns true; a canceled token
        // cancels the task (OperationCanceledException), an exception from `done` faults it.
        private static UniTask Poll(PlayerLoopTiming timing, CancellationToken cancellationToken, Func<bool> done)
        {
            if (cancellationToken.IsCancellationRequested) return Canceled(cancellationToken);
            var promise = new UniTaskCompletionSource();
            TaskLoop.Add(timing, () =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    promise.TrySetCanceled(cancellationToken);
                    return false;
                }
                bool finished;
                try
                {
                    finished = done();
                }
                catch (Exception exception)
                {
                    promise.TrySetException(exception);
                    return false;
                }
                if (finished) promise.TrySetResult();
                return !finished;
            });
            return promise.Task;
        }
    }

    public readonly struct SwitchToMainThreadAwaitable
    {
        private readonly CancellationToken _cancellationToken;

        public SwitchToMainThreadAwaitable(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;
        }

        public Awaiter GetAwaiter() => new Awaiter(_cancellationToken);

        public readonly struct Awaiter : System.Runtime.CompilerServices.ICriticalNotifyCompletion
        {
            private readonly CancellationToken _cancellationToken;

            public Awaiter(CancellationToken cancellationToken)
            {
                _cancellationToken = cancellationToken;
            }

            public bool IsCompleted => PlayerLoop.IsMainThread;

            public void GetResult() => _cancellationToken.ThrowIfCancellationRequested();

            public void OnCompleted(Action continuation) => PlayerLoop.Post(continuation);

            public void UnsafeOnCompleted(Action continuation) => PlayerLoop.Post(continuation);
        }
    }
}
