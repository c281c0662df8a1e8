// Stand-in for DOTween (DG.Tweening.Core.TweenerCore<T1,T2,TPlugOptions>): see README.md.
using System;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    // T1 is the type of the tweened property, T2 the type of its start/end values.
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue;
        public T2 endValue;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;

        // Converts the property value read at startup into the start value.
        internal Func<T1, T2> read;

        // Computes the property value for (start, end, eased ratio); the ratio may leave 0..1.
        internal Func<T2, T2, float, T1> evaluate;

        internal TweenerCore()
        {
        }

        internal override void Startup()
        {
            startValue = read(getter());
        }

        internal override void Render(float time, int loopIndex)
        {
            float ratio = Easing.Evaluate(easeType, time, duration);
            if (loopType == LoopType.Incremental)
            {
                ratio += loopIndex;
            }

            setter(evaluate(startValue, endValue, ratio));
        }
    }
}
