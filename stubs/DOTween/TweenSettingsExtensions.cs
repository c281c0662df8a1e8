// Stand-in for DOTween (DG.Tweening.TweenSettingsExtensions: chained settings, callbacks, sequence building): see README.md.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
            }

            return t;
        }

        // true: runs on unscaled time (Time.unscaledDeltaTime), ignoring Time.timeScale.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }

            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onPlay = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (CanNest(s, t))
            {
                s.AddTween(s.duration, t);
            }

            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (CanNest(s, t))
            {
                s.AddTween(atPosition, t);
            }

            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active && !s.started)
            {
                s.duration += interval;
            }

            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (s != null && s.active && !s.started)
            {
                s.Shift(interval);
            }

            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null && s.active && !s.started && callback != null)
            {
                s.AddCallback(atPosition, callback);
            }

            return s;
        }

        private static bool CanNest(Sequence s, Tween t)
        {
            if (s == null || !s.active || s.started || t == null || !t.active || t.IsSequenced || t == s)
            {
                return false;
            }

            if (t.started)
            {
                UnityEngine.Debug.LogWarning("DOTween: a tween that already started can't be added to a Sequence");
                return false;
            }

            return true;
        }
    }
}
