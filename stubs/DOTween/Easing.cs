// Stand-in for DOTween (the easing equations behind DG.Tweening.Ease): see README.md.
using System;

namespace DG.Tweening
{
    internal static class Easing
    {
        // DOTween's default overshoot/amplitude; for Flash it is the number of flashes (truncated: 1).
        private const float DefaultOvershoot = 1.70158f;

        // Eased ratio for `time` out of `duration` (0..1 in, mostly 0..1 out).
        internal static float Evaluate(Ease ease, float time, float duration)
        {
            if (duration <= 0f)
            {
                return 1f;
            }

            float x = time / duration;
            if (x < 0f) x = 0f;
            if (x > 1f) x = 1f;

            switch (ease)
            {
                case Ease.Linear:
                    return x;
                case Ease.InQuad:
                    return x * x;
                case Ease.OutQuad:
                    return 1f - (1f - x) * (1f - x);
                case Ease.InOutSine:
                    return (float)(-(Math.Cos(Math.PI * x) - 1.0) / 2.0);
                case Ease.InExpo:
                    return x <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * x - 10.0);
                case Ease.InBounce:
                    return 1f - BounceOut(1f - x);
                case Ease.OutBounce:
                    return BounceOut(x);
                case Ease.Flash:
                    return Flash(x, DefaultOvershoot);
                // Eases not listed here fall back to linear, while DOTween gives every Ease value
                // its own curve.
                default:
                    return x;
            }
        }

        private static float BounceOut(float x)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (x < 1f / d)
            {
                return n * x * x;
            }

            if (x < 2f / d)
            {
                x -= 1.5f / d;
                return n * x * x + 0.75f;
            }

            if (x < 2.5f / d)
            {
                x -= 2.25f / d;
                return n * x * x + 0.9375f;
            }

            x -= 2.625f / d;
            return n * x * x + 0.984375f;
        }

        // Goes start -> end -> start ... `flashes` times (a triangle wave); an odd count ends on the end value.
        private static float Flash(float x, float flashes)
        {
            int count = Math.Max(1, (int)flashes);
            float scaled = x * count;
            int step = Math.Min(count - 1, (int)Math.Floor(scaled));
            float local = scaled - step;
            return step % 2 == 0 ? local : 1f - local;
        }
    }
}
