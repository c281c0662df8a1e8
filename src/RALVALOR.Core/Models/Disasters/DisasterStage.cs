/*
 * Tracks how far one disaster stage has run, in ticks, against its definition's duration, and
 * pushes itself to subscribers after every call to Advance.
 */
using System;
using RALVALOR.Core.Models.Disasters.Definitions;
using UniRx;

namespace RALVALOR.Core.Models.Disasters
{
    public class DisasterStage : IDisasterStage
    {
        private readonly Subject<IDisasterStage> _changed = new();
        private int _elapsedTicks;

        public DisasterStage(IDisasterStageDefinition definition, int elapsedTicks = 0)
        {
            Definition = definition;
            _elapsedTicks = elapsedTicks;
        }

        public IDisasterStageDefinition Definition { get; }

        /// <summary>
        /// With a 10-tick definition and 3 elapsed ticks, 7 ticks are left.
        /// </summary>
        public int ActiveTimeLeft => Definition.DurationInTicks - _elapsedTicks;

        /// <summary>
        /// A duration of zero or less counts as fully passed (1) and avoids a division by zero;
        /// otherwise 3 of 10 ticks gives 0.3.
        /// </summary>
        public float Progress => Definition.DurationInTicks > 0 ? (float)_elapsedTicks / Definition.DurationInTicks : 1f;

        public bool IsOver => _elapsedTicks >= Definition.DurationInTicks;

        public IObservable<IDisasterStage> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        internal void Advance()
        {
            _elapsedTicks++;
            _changed.OnNext(this);
        }
    }
}
