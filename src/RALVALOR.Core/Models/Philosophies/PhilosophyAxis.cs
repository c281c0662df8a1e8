/*
 * Pairs two opposing philosophies and streams whichever has the higher sentiment. It emits once
 * both have emitted, then after each change of either.
 */
using System;
using UniRx;

namespace RALVALOR.Core.Models.Philosophies
{
    public class PhilosophyAxis : IPhilosophyAxis
    {
        public PhilosophyAxis(IPhilosophy upper, IPhilosophy lower)
        {
            Upper = upper;
            Lower = lower;
        }

        public IPhilosophy Upper { get; }

        public IPhilosophy Lower { get; }

        public IObservable<IPhilosophy> ToActivePhilosophyAsObservable()
        {
            // Ties go to the upper philosophy, because the lower one is chosen only when its
            // sentiment is strictly greater.
            return Upper.OnChangedAsObservable()
                .CombineLatest(Lower.OnChangedAsObservable(), (upper, lower) => lower.Sentiment > upper.Sentiment ? lower : upper);
        }
    }
}
