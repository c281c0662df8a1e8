// Stand-in for Unity (UnityEngine.Coroutine, YieldInstruction, CustomYieldInstruction, WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, AsyncOperation): coroutines run by PlayerLoop.RunFrame; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Operation, Routine }

        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal Wait Waiting;
        internal int YieldFrame;
        internal double Until;
        internal AsyncOperation Operation;
        internal Coroutine Other;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            Owner = owner;
            Root = root;
            Stack.Push(root);
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>
    /// Unity exposes the wait as a settable waitTime property; here the time is fixed when the
    /// instruction is built.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float _time;
        private double _until = -1;

        public WaitForSecondsRealtime(float time)
        {
            _time = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0)
                {
                    _until = Time.UnscaledTimeDouble + _time;
                }
                if (Time.UnscaledTimeDouble < _until)
                {
                    return true;
                }
                _until = -1;
                return false;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Unity's AsyncOperation also has priority and allowSceneActivation; this stub has neither.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        // A handler added after completion is called at once, as Unity does.
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    Invoke(value);
                }
                else
                {
                    _completed += value;
                }
            }
            remove => _completed -= value;
        }

        internal void Complete()
        {
            if (isDone)
            {
                return;
            }
            progress = 1f;
            isDone = true;
            var handlers = _completed;
            _completed = null;
            if (handlers != null)
            {
                foreach (Action<AsyncOperation> handler in handlers.GetInvocationList())
                {
                    Invoke(handler);
                }
            }
        }

        private void Invoke(Action<AsyncOperation> handler)
        {
            try
            {
                handler?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // The running coroutines; resumed from PlayerLoop.RunFrame.
    internal static class Coroutines
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            Running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in Running)
            {
                if (!c.Done && ReferenceEquals(c.Owner, owner) && ReferenceEquals(c.Root, routine))
                {
                    c.Done = true;
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in Running)
            {
                if (ReferenceEquals(c.Owner, owner))
                {
                    c.Done = true;
                }
            }
        }

        // Runs the coroutine until its next yield and records what it waits for.
        private static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                var top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Done = true;
                    return;
                }
                if (c.Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0)
                    {
                        c.Done = true;
                        return;
                    }
                    continue;
                }
                c.YieldFrame = Time.frameCount;
                switch (top.Current)
                {
                    case IEnumerator nested:
                        c.Stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        c.Waiting = Coroutine.Wait.Seconds;
                        c.Until = Time.TimeDouble + wait.Seconds;
                        return;
                    case WaitForEndOfFrame:
                        c.Waiting = Coroutine.Wait.EndOfFrame;
                        return;
                    case AsyncOperation operation:
                        c.Waiting = Coroutine.Wait.Operation;
                        c.Operation = operation;
                        return;
                    case Coroutine other:
                        c.Waiting = Coroutine.Wait.Routine;
                        c.Other = other;
                        return;
                    default:
                        c.Waiting = Coroutine.Wait.NextFrame;
                        return;
                }
            }
        }

        // Frame step 6: coroutines waiting for null, WaitForSeconds, an AsyncOperation or another coroutine.
        internal static void ResumeUpdate()
        {
            int count = Running.Count;
            int frame = Time.frameCount;
            for (int i = 0; i < count; i++)
            {
                var c = Running[i];
                if (c.Done)
                {
                    continue;
                }
                bool ready = c.Waiting switch
                {
                    Coroutine.Wait.NextFrame => frame > c.YieldFrame,
                    Coroutine.Wait.Seconds => frame > c.YieldFrame && Time.TimeDouble >= c.Until,
                    Coroutine.Wait.Operation => c.Operation == null || c.Operation.isDone,
                    Coroutine.Wait.Routine => c.Other == null || c.Other.Done,
                    _ => false,
                };
                if (ready)
                {
                    c.Waiting = Coroutine.Wait.None;
                    Step(c);
                }
            }
        }

        // Frame step 8: coroutines waiting for WaitForEndOfFrame.
        internal static void ResumeEndOfFrame()
        {
            var waiting = Running.FindAll(c => !c.Done && c.Waiting == Coroutine.Wait.EndOfFrame);
            foreach (var c in waiting)
            {
                c.Waiting = Coroutine.Wait.None;
                Step(c);
            }
        }

        internal static void Compact() => Running.RemoveAll(c => c.Done);
    }
}
