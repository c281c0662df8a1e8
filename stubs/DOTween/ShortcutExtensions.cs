// Stand-in for DOTween (DG.Tweening.ShortcutExtensions: DO* shortcuts on Unity objects): see README.md.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static int _shakeSeed;

        // ---- Transform

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Targeted(target, DOTween.Make<Vector3, Vector3, VectorOptions>(() => target.position, value => target.position = value,
                endValue, duration, value => value, (start, end, ratio) => Snap(Interpolate.Vector3(start, end, ratio), snapping)));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return LocalMoveAxis(target, 0, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return LocalMoveAxis(target, 1, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Targeted(target, DOTween.Make<Vector3, Vector3, VectorOptions>(() => target.localScale, value => target.localScale = value,
                endValue, duration, value => value, Interpolate.Vector3));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return ScaleAxis(target, 0, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return ScaleAxis(target, 1, endValue, duration);
        }

        // Fast: every Euler axis turns the short way (at most 180 degrees) to the end angles.
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is not read in this stub, so every call turns as RotateMode.Fast
            // does, whereas DOTween also honours FastBeyond360, WorldAxisAdd and LocalAxisAdd.
            return Targeted(target, DOTween.Make<Quaternion, Vector3, QuaternionOptions>(() => target.rotation, value => target.rotation = value,
                endValue, duration, value => value.eulerAngles, (start, end, ratio) => Quaternion.Euler(new Vector3(
                    start.x + DeltaAngle(start.x, end.x) * ratio,
                    start.y + DeltaAngle(start.y, end.y) * ratio,
                    start.z + DeltaAngle(start.z, end.z) * ratio))));
        }

        // Shakes the local rotation around where it was: about vibrato * duration swings of up to `strength`
        // degrees per axis (each shortened by up to randomness/180, shrinking to nothing when fadeOut), then
        // back to the start rotation.
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            int swings = Math.Max(2, (int)Math.Round(vibrato * duration));
            // The swings come from System.Random seeded by a counter, so the same order of shakes
            // in a process gives the same swings, unlike DOTween, whose shakes draw from
            // UnityEngine.Random.
            var random = new System.Random(++_shakeSeed);
            var offsets = new Vector3[swings + 1];
            for (int i = 1; i < swings; i++)
            {
                float fade = fadeOut ? 1f - (float)i / swings : 1f;
                float sign = i % 2 == 1 ? 1f : -1f;
                float scale = sign * fade * (1f - Math.Clamp(randomness, 0f, 180f) / 180f * (float)random.NextDouble());
                offsets[i] = new Vector3(strength.x * scale, strength.y * scale, strength.z * scale);
            }

            var tween = DOTween.Make<Quaternion, Vector3, QuaternionOptions>(() => target.localRotation, value => target.localRotation = value,
                Vector3.zero, duration, value => value.eulerAngles, (start, end, ratio) =>
                {
                    float at = Math.Clamp(ratio, 0f, 1f) * swings;
                    int index = Math.Min(swings - 1, (int)Math.Floor(at));
                    Vector3 offset = Interpolate.Vector3(offsets[index], offsets[index + 1], at - index);
                    return Quaternion.Euler(new Vector3(start.x + offset.x, start.y + offset.y, start.z + offset.z));
                });
            tween.easeType = Ease.Linear;
            return Targeted(target, tween);
        }

        // ---- Light

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Light target, Color endValue, float duration)
        {
            return Targeted(target, DOTween.Make<Color, Color, ColorOptions>(() => target.color, value => target.color = value,
                endValue, duration, value => value, Interpolate.Color));
        }

        public static TweenerCore<float, float, FloatOptions> DOIntensity(this Light target, float endValue, float duration)
        {
            return Targeted(target, DOTween.Make<float, float, FloatOptions>(() => target.intensity, value => target.intensity = value,
                endValue, duration, value => value, Interpolate.Float));
        }

        // ---- Material

        // Tweens only the alpha of material.color (the other channels stay as they are at each step).
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, float duration)
        {
            Color current = target.color;
            return Targeted(target, DOTween.Make<Color, Color, ColorOptions>(() => target.color, value => target.color = value,
                new Color(current.r, current.g, current.b, endValue), duration, value => value, (start, end, ratio) =>
                {
                    Color color = target.color;
                    return new Color(color.r, color.g, color.b, Interpolate.Float(start.a, end.a, ratio));
                }));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOOffset(this Material target, Vector2 endValue, float duration)
        {
            return Targeted(target, DOTween.Make<Vector2, Vector2, VectorOptions>(() => target.mainTextureOffset, value => target.mainTextureOffset = value,
                endValue, duration, value => value, Interpolate.Vector2));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOTiling(this Material target, Vector2 endValue, float duration)
        {
            return Targeted(target, DOTween.Make<Vector2, Vector2, VectorOptions>(() => target.mainTextureScale, value => target.mainTextureScale = value,
                endValue, duration, value => value, Interpolate.Vector2));
        }

        // ---- helpers

        private static T Targeted<T>(UnityEngine.Object target, T tween) where T : Tween
        {
            tween.target = target;
            return tween;
        }

        // Moves one local axis (0 = x, 1 = y); the other axes keep whatever they are at each step.
        private static TweenerCore<Vector3, Vector3, VectorOptions> LocalMoveAxis(Transform target, int axis, float endValue, float duration, bool snapping)
        {
            return Targeted(target, DOTween.Make<Vector3, Vector3, VectorOptions>(() => target.localPosition, value => target.localPosition = value,
                WithAxis(target.localPosition, axis, endValue), duration, value => value,
                (start, end, ratio) => WithAxis(target.localPosition, axis, Snap(Interpolate.Float(Axis(start, axis), Axis(end, axis), ratio), snapping))));
        }

        private static TweenerCore<Vector3, Vector3, VectorOptions> ScaleAxis(Transform target, int axis, float endValue, float duration)
        {
            return Targeted(target, DOTween.Make<Vector3, Vector3, VectorOptions>(() => target.localScale, value => target.localScale = value,
                WithAxis(target.localScale, axis, endValue), duration, value => value,
                (start, end, ratio) => WithAxis(target.localScale, axis, Interpolate.Float(Axis(start, axis), Axis(end, axis), ratio))));
        }

        private static float Axis(Vector3 vector, int axis) => axis == 0 ? vector.x : axis == 1 ? vector.y : vector.z;

        private static Vector3 WithAxis(Vector3 vector, int axis, float value) =>
            new Vector3(axis == 0 ? value : vector.x, axis == 1 ? value : vector.y, axis == 2 ? value : vector.z);

        private static float Snap(float value, bool snapping) => snapping ? (float)Math.Round(value) : value;

        private static Vector3 Snap(Vector3 value, bool snapping) =>
            snapping ? new Vector3(Snap(value.x, true), Snap(value.y, true), Snap(value.z, true)) : value;

        private static float DeltaAngle(float from, float to)
        {
            float delta = (to - from) % 360f;
            if (delta > 180f) delta -= 360f;
            if (delta < -180f) delta += 360f;
            return delta;
        }
    }
}
