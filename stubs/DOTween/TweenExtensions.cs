// Stand-in for DOTween (DG.Tweening.TweenExtensions: controlling and reading a tween): see README.md.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Stops the tween (after jumping to its end when `complete`) and fires OnKill; nested tweens of a
        // sequence are controlled by the sequence and ignore this.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.IsSequenced)
            {
                return;
            }

            if (complete)
            {
                t.CompleteNow();
            }

            t.Kill();
        }

        public static void Complete(this Tween t)
        {
            if (t == null)
            {
                return;
            }

            // DOTween skips inactive and sequenced tweens here, but this stub completes them as
            // well.
            t.CompleteNow();
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.IsSequenced || t.isPlaying || t.isComplete)
            {
                return t;
            }

            t.isPlaying = true;
            t.playPending = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.IsSequenced)
            {
                return t;
            }

            t.isPlaying = false;
            return t;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        // Duration without the delay (of one loop unless includeLoops; infinite loops give Infinity).
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
            {
                return 0f;
            }

            return includeLoops ? t.FullDuration : t.duration;
        }

        // Time played without the delay (inside the current loop unless includeLoops).
        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t.active)
            {
                return 0f;
            }

            if (includeLoops || t.duration <= 0f)
            {
                return (float)t.fullPosition;
            }

            return t.isComplete ? t.duration : (float)(t.fullPosition - (double)t.completedLoops * t.duration);
        }
    }
}
