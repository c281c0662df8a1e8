// Stand-in for DOTween (DG.Tweening.DOTween, DOVirtual and the tween manager on the player loop): see README.md.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal const Ease DefaultEase = Ease.OutQuad;

        internal static LogBehaviour LogBehaviour = LogBehaviour.Default;
        internal static bool UseSafeMode = true;
        private static int _tweenersCapacity = 200;
        private static int _sequencesCapacity = 50;

        /// <summary>
        /// Only safe mode and log behaviour are applied here: recycleAllByDefault is ignored and
        /// nothing is returned, whereas DOTween's Init applies the recycling default and returns an
        /// IDOTweenInit for chaining SetCapacity.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (useSafeMode.HasValue)
            {
                UseSafeMode = useSafeMode.Value;
            }

            if (logBehaviour.HasValue)
            {
                LogBehaviour = logBehaviour.Value;
            }

            TweenManager.Hook();
        }

        /// <summary>
        /// The two capacities are only stored in this stub; DOTween itself resizes its pools of
        /// tweeners and sequences to them.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
            _tweenersCapacity = tweenersCapacity;
            _sequencesCapacity = sequencesCapacity;
        }

        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make<float, float, FloatOptions>(getter, setter, endValue, duration, value => value,
                (start, end, ratio) => start + (end - start) * ratio);
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make<Color, Color, ColorOptions>(getter, setter, endValue, duration, value => value, Interpolate.Color);
        }

        internal static TweenerCore<T1, T2, TPlugOptions> Make<T1, T2, TPlugOptions>(DOGetter<T1> getter, DOSetter<T1> setter,
            T2 endValue, float duration, Func<T1, T2> read, Func<T2, T2, float, T1> evaluate) where TPlugOptions : struct
        {
            var tween = new TweenerCore<T1, T2, TPlugOptions>
            {
                getter = getter,
                setter = setter,
                endValue = endValue,
                duration = duration,
                read = read,
                evaluate = evaluate,
            };
            return TweenManager.Add(tween);
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, newValue =>
            {
                value = newValue;
                onVirtualUpdate(newValue);
            }, to, duration);
        }

        public static Tweener Vector3(UnityEngine.Vector3 from, UnityEngine.Vector3 to, float duration, TweenCallback<UnityEngine.Vector3> onVirtualUpdate)
        {
            UnityEngine.Vector3 value = from;
            return DOTween.Make<UnityEngine.Vector3, UnityEngine.Vector3, VectorOptions>(() => value, newValue =>
            {
                value = newValue;
                onVirtualUpdate(newValue);
            }, to, duration, v => v, Interpolate.Vector3);
        }
    }

    // Component-wise unclamped interpolation (eases like OutBounce/Incremental loops may leave 0..1).
    internal static class Interpolate
    {
        internal static float Float(float start, float end, float ratio) => start + (end - start) * ratio;

        internal static Vector2 Vector2(Vector2 start, Vector2 end, float ratio) =>
            new Vector2(Float(start.x, end.x, ratio), Float(start.y, end.y, ratio));

        internal static Vector3 Vector3(Vector3 start, Vector3 end, float ratio) =>
            new Vector3(Float(start.x, end.x, ratio), Float(start.y, end.y, ratio), Float(start.z, end.z, ratio));

        internal static Color Color(Color start, Color end, float ratio) =>
            new Color(Float(start.r, end.r, ratio), Float(start.g, end.g, ratio), Float(start.b, end.b, ratio), Float(start.a, end.a, ratio));
    }

    // Keeps the standalone tweens and advances them once per frame from UnityEngine.PlayerLoop.Update,
    // with Time.deltaTime, or Time.unscaledDeltaTime for SetUpdate(true). Tweens may be made on any thread (the game
    // makes some on the world's tick thread): the list is locked.
    internal static class TweenManager
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static bool _hooked;

        internal static T Add<T>(T tween) where T : Tween
        {
            Hook();
            lock (Tweens)
            {
                Tweens.Add(tween);
            }

            return tween;
        }

        internal static void Hook()
        {
            lock (Tweens)
            {
                if (_hooked)
                {
                    return;
                }

                _hooked = true;
                PlayerLoop.Update += Tick;
            }
        }

        private static void Tick()
        {
            Tween[] tweens;
            lock (Tweens)
            {
                tweens = Tweens.ToArray();
            }

            float deltaTime = Time.deltaTime;
            float unscaledDeltaTime = Time.unscaledDeltaTime;
            foreach (Tween tween in tweens)
            {
                if (!tween.active || tween.IsSequenced || !tween.isPlaying)
                {
                    continue;
                }

                try
                {
                    tween.Update(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }

            lock (Tweens)
            {
                Tweens.RemoveAll(tween => !tween.active || tween.IsSequenced);
            }
        }
    }
}
