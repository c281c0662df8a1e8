/*
 * Turns the tick service's fractional round into a clock-hand angle.
 */
using System;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Game.UI.MainControlBar.Clock.ClockHand
{
    public class ClockHandViewModel
    {
        private readonly ITickService _tickService;

        public ClockHandViewModel(ITickService tickService)
        {
            _tickService = tickService;
        }

        /// <summary>
        /// The round is sampled every frame but passed on only when it changes. One revolution is
        /// 480 rounds, so round 600 gives 360 * (120 / 480) = 90 degrees.
        /// </summary>
        public IObservable<float> Rotation => Observable.EveryUpdate()
            .Select(_ => _tickService.Tick.RoundWithFraction)
            .DistinctUntilChanged()
            .Select(round => 360f * (round % 480f) / 480f);
    }
}
