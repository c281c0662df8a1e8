/*
 * Supplies the loading screen's localized label and an animated string of dots.
 */
using System;
using RALVALOR.Core.Localization;
using UniRx;
using UnityEngine;

namespace RALVALOR.Game.UI.LoadingScreen
{
    public class LoadingScreenViewModel
    {
        public string LoadingLabel => LocaKeys.Loading.Localize();

        private float _lastTimeShown = Time.unscaledTime;
        private int _loadingDots;

        /// <summary>
        /// Each frame is checked, but a frame passes only once 1.25 s of unscaled time have gone by
        /// since the last pass (or since construction), so the dots keep moving while game time is
        /// paused. The finally block emits the current count before advancing it, so the count
        /// cycles 0, 1, 2, 3, 0 and the emitted strings are "", ".", "..", "...", then "" again.
        /// </summary>
        public IObservable<string> LoadingDots => Observable.EveryUpdate()
            .Where(_ =>
            {
                if (Time.unscaledTime - _lastTimeShown < 1.25) return false;
                _lastTimeShown = Time.unscaledTime;
                return true;
            })
            .Select(_ =>
            {
                try
                {
                    return new string('.', _loadingDots);
                }
                finally
                {
                    _loadingDots++;
                    if (_loadingDots > 3) _loadingDots = 0;
                }
            });
    }
}
