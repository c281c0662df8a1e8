// Stand-in for DOTween (DG.Tweening.Tween, the base of tweeners and sequences): see README.md.
using System;
using UnityEngine;

namespace DG.Tweening
{
    // A tween's clock: it waits its delay, then runs `loops` times over `duration` (game time), rendering
    // its values through Render; standalone tweens are advanced by the TweenManager from PlayerLoop.Update,
    // tweens inside a Sequence are rendered by the sequence at its own position.
    public abstract class Tween
    {
        public float timeScale = 1f;
        public object target;

        internal Ease easeType;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal float delay;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal Sequence sequenceParent;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool playPending = true;
        internal bool started;
        internal bool isComplete;
        internal double elapsedDelay;
        internal double fullPosition;
        internal int completedLoops;

        internal TweenCallback onStart;
        internal TweenCallback onPlay;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        private const double Epsilon = 1e-5;

        internal Tween()
        {
        }

        internal bool IsSequenced => sequenceParent != null;

        internal float FullDuration => duration <= 0f ? 0f : loops < 0 ? float.PositiveInfinity : duration * loops;

        // Reads the start values (tweeners) when the tween first runs, after its delay.
        internal abstract void Startup();

        // Sets the values for `time` (0..duration) inside loop number `loopIndex` (yoyo already applied).
        internal abstract void Render(float time, int loopIndex);

        // One frame of a standalone tween.
        internal void Update(float deltaTime)
        {
            if (!active || !isPlaying || isComplete)
            {
                return;
            }

            deltaTime *= timeScale;
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                {
                    return;
                }

                deltaTime = (float)(elapsedDelay - delay);
            }

            if (playPending)
            {
                playPending = false;
                Fire(onPlay);
                if (!active)
                {
                    return;
                }
            }

            Goto(fullPosition + deltaTime);
        }

        // Moves to `position` (time since start, loops included, delay excluded) and fires the callbacks
        // passed on the way. Positions within Epsilon of a loop's end count as that end (frame steps summed
        // in floating point fall a hair short).
        internal void Goto(double position)
        {
            if (!active)
            {
                return;
            }

            if (TargetDestroyed())
            {
                // Safe mode: a tween whose target object was destroyed is killed without a word.
                if (IsSequenced)
                {
                    return;
                }

                Kill();
                return;
            }

            if (!started)
            {
                started = true;
                if (!Safely(Startup))
                {
                    return;
                }

                if (IsSequenced && playPending)
                {
                    playPending = false;
                    Fire(onPlay);
                }

                Fire(onStart);
                if (!active)
                {
                    return;
                }
            }

            double full = FullDuration;
            if (position < 0.0) position = 0.0;
            if (position > full - Epsilon) position = full;

            int previousLoops = completedLoops;
            int loopIndex;
            float time;
            if (duration <= 0f)
            {
                completedLoops = Math.Max(loops, 1);
                loopIndex = completedLoops - 1;
                time = 0f;
            }
            else
            {
                int index = (int)Math.Floor((position + Epsilon) / duration);
                if (loops >= 0 && index >= loops)
                {
                    completedLoops = loops;
                    loopIndex = loops - 1;
                    time = duration;
                }
                else
                {
                    completedLoops = index;
                    loopIndex = index;
                    time = (float)Math.Max(0.0, position - (double)index * duration);
                }
            }

            fullPosition = position;

            // A loop ended during this step: show its end before the new loop starts.
            if (loopIndex > previousLoops && duration > 0f)
            {
                RenderLoop(duration, loopIndex - 1);
                if (!active)
                {
                    return;
                }
            }

            RenderLoop(time, loopIndex);
            if (!active)
            {
                return;
            }

            Fire(onUpdate);
            for (int i = previousLoops; i < completedLoops && active; i++)
            {
                Fire(onStepComplete);
            }

            if (!active)
            {
                return;
            }

            if (position >= full)
            {
                if (!isComplete)
                {
                    isComplete = true;
                    if (!IsSequenced)
                    {
                        isPlaying = false;
                    }

                    Fire(onComplete);
                    if (!IsSequenced && autoKill)
                    {
                        Kill();
                    }
                }
            }
            else
            {
                isComplete = false;
            }
        }

        private void RenderLoop(float time, int loopIndex)
        {
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                time = duration - time;
            }

            Safely(() => Render(time, loopIndex));
        }

        // Runs getter/setter code; on an exception the tween is stopped (safe mode) and a warning is logged.
        private bool Safely(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception exception)
            {
                if (!DOTween.UseSafeMode)
                {
                    Debug.LogException(exception);
                }
                else if (DOTween.LogBehaviour != LogBehaviour.ErrorsOnly)
                {
                    Debug.LogWarning("DOTween: a tween's getter/setter threw and the tween was stopped (" + exception.GetType().Name + ": " + exception.Message + ")");
                }

                if (IsSequenced)
                {
                    active = false;
                }
                else
                {
                    Kill();
                }

                return false;
            }
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }

            try
            {
                callback();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        private bool TargetDestroyed()
        {
            return target is UnityEngine.Object unityObject && unityObject == null;
        }

        // Stops the tween for good and fires OnKill (nested tweens of a sequence are killed with it).
        internal void Kill()
        {
            if (!active)
            {
                return;
            }

            active = false;
            isPlaying = false;
            if (this is Sequence sequence)
            {
                sequence.KillNested();
            }

            Fire(onKill);
        }

        // Jumps to the end, firing the callbacks on the way.
        internal void CompleteNow()
        {
            if (!active || IsSequenced || isComplete || loops < 0)
            {
                return;
            }

            if (playPending)
            {
                playPending = false;
                Fire(onPlay);
            }

            elapsedDelay = delay;
            Goto(FullDuration);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            easeType = DOTween.DefaultEase;
        }
    }
}
