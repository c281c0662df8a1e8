// Stand-in for Unity's player loop (stand-in only API, see CONTRACT.md): the host calls RunFrame() once per frame; see README.md.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>Every frame advances game time by FrameStep * Time.timeScale.</summary>
        public const float FrameStep = 1f / 60f;

        private static readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();
        private static int _mainThreadId = -1;
        private static UnitySynchronizationContext _context;
        private static bool _inFrame;

        /// <summary>After all MonoBehaviour.Update calls of the frame.</summary>
        public static event Action Update;

        /// <summary>At the end of the frame, before pending destroys.</summary>
        public static event Action EndOfFrame;

        public static bool IsMainThread => Environment.CurrentManagedThreadId == _mainThreadId;

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Makes the calling thread the main thread and installs the UnitySynchronizationContext on it.</summary>
        public static void Initialize()
        {
            if (_mainThreadId == -1)
            {
                _mainThreadId = Environment.CurrentManagedThreadId;
            }
            if (IsMainThread && SynchronizationContext.Current is not UnitySynchronizationContext)
            {
                _context ??= new UnitySynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(_context);
            }
        }

        /// <summary>Thread-safe; the action runs in the next Update phase, on the main thread.</summary>
        public static void Post(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            Posted.Enqueue(action);
        }

        /// <summary>Runs one whole frame; exceptions from callbacks are logged with Debug.LogException.</summary>
        public static void RunFrame()
        {
            Initialize();
            if (!IsMainThread)
            {
                throw new InvalidOperationException("PlayerLoop.RunFrame must be called on the main thread.");
            }
            if (_inFrame)
            {
                throw new InvalidOperationException("PlayerLoop.RunFrame called from inside a frame.");
            }
            _inFrame = true;
            try
            {
                Guard(Time.Advance);
                Guard(Input.BeginFrame);
                Guard(SceneManager.ProcessPendingLoads);
                Guard(Lifecycle.RunStarts);
                // FixedUpdate runs exactly once per frame here, whatever Time.fixedDeltaTime is,
                // while Unity runs it as many times as whole fixed steps fit into the elapsed
                // time, which can be zero or several in one frame.
                Guard(() => Lifecycle.RunLoop(Message.FixedUpdate));
                Guard(() => Lifecycle.RunLoop(Message.Update));
                Guard(RunPosted);
                Raise(Update);
                Guard(Coroutines.ResumeUpdate);
                Guard(() => Lifecycle.RunLoop(Message.LateUpdate));
                Raise(EndOfFrame);
                Guard(Coroutines.ResumeEndOfFrame);
                Guard(Lifecycle.ProcessDestroys);
            }
            finally
            {
                _inFrame = false;
            }
        }

        private static void RunPosted()
        {
            int count = Posted.Count;
            for (int i = 0; i < count && Posted.TryDequeue(out var action); i++)
            {
                Guard(action);
            }
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action handler in handlers.GetInvocationList())
            {
                Guard(handler);
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>The main thread's SynchronizationContext: Post goes to PlayerLoop.Post (async continuations, async void exceptions).</summary>
    public sealed class UnitySynchronizationContext : SynchronizationContext
    {
        internal UnitySynchronizationContext()
        {
        }

        public override void Post(SendOrPostCallback d, object state) => PlayerLoop.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (PlayerLoop.IsMainThread)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            PlayerLoop.Post(() =>
            {
                try
                {
                    d(state);
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    done.Set();
                }
            });
            done.Wait();
            if (error != null)
            {
                throw new InvalidOperationException("Send callback failed.", error);
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
