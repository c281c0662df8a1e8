/*
 * Merges two axis indicators into one cross marker. Each output is recalculated from the latest
 * values of both inputs, so nothing is emitted until both axes have emitted at least once.
 */
using System;
using RALVALOR.Core.Localization;
using UniRx;

namespace RALVALOR.Game.UI.Philosophies
{
    public class PhilosophyCrossIndicatorViewModel
    {
        private readonly PhilosophyAxisIndicatorViewModel _firstAxisIndicatorViewModel;
        private readonly PhilosophyAxisIndicatorViewModel _secondAxisIndicatorViewModel;
        
        /// <summary>
        /// Each axis value is centred at 0.5, so adding both and subtracting 0.5 adds both offsets:
        /// 0.7 and 0.4 give 0.6. The result can leave the 0 to 1 range, for example 0.9 and 0.9
        /// give 1.3.
        /// </summary>
        public IObservable<float> IndicatorLeft => Observable.CombineLatest(
            _firstAxisIndicatorViewModel.SentimentIndicatorLeft,
            _secondAxisIndicatorViewModel.SentimentIndicatorLeft,
            (first, second) => first + second - 0.5f);

        public IObservable<float> IndicatorTop => Observable.CombineLatest(
            _firstAxisIndicatorViewModel.SentimentIndicatorTop,
            _secondAxisIndicatorViewModel.SentimentIndicatorTop,
            (first, second) => first + second - 0.5f);
        
        /// <summary>
        /// Both descriptions stay deferred; the combined function calls each one and puts two blank
        /// lines between them.
        /// </summary>
        public IObservable<Func<string>> Description => Observable.CombineLatest(
            _firstAxisIndicatorViewModel.Description,
            _secondAxisIndicatorViewModel.Description,
            (first, second) => (Func<string>) (() => first() + "\n\n\n" + second()));

        public PhilosophyCrossIndicatorViewModel(
            PhilosophyAxisIndicatorViewModel firstAxisIndicatorViewModel,
            PhilosophyAxisIndicatorViewModel secondAxisIndicatorViewModel)
        {
            _firstAxisIndicatorViewModel = firstAxisIndicatorViewModel;
            _secondAxisIndicatorViewModel = secondAxisIndicatorViewModel;
        }
    }
}
