/*
 * Test bodies are queued to one background thread, which initializes the player loop once and then
 * runs them in arrival order. Run blocks its caller until the body has finished and rethrows any
 * failure on the caller's thread.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace RALVALOR.Tests
{
    /// <summary>
    /// The engine stand-in has one main thread: the in-process tests run their bodies on this one thread.
    /// </summary>
    public static class EngineThread
    {
        private static readonly BlockingCollection<Action> Work = new();

        static EngineThread()
        {
            new Thread(() =>
            {
                UnityEngine.PlayerLoop.Initialize();
                foreach (Action action in Work.GetConsumingEnumerable())
                {
                    action();
                }
            }) { IsBackground = true, Name = "Engine main thread" }.Start();
        }

        public static void Run(Action body)
        {
            ExceptionDispatchInfo failure = null;
            using var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                try
                {
                    body();
                }
                catch (Exception exception)
                {
                    failure = ExceptionDispatchInfo.Capture(exception);
                }
                finally
                {
                    // Setting the event in finally lets the caller's Wait return even when the
                    // body throws.
                    done.Set();
                }
            });
            done.Wait();
            // Capturing and rethrowing keeps the body's original stack trace and makes the failure
            // surface in the calling test.
            failure?.Throw();
        }
    }
}
