/*
 * Exposes a background's style class name as an observable. A single fixed BackgroundId is wrapped
 * with Observable.Return, so it emits once and completes. An observable of ids is mapped to a
 * class name on every emission.
 */
using System;
using RALVALOR.Core.Models.Backgrounds;
using UniRx;

namespace RALVALOR.Game.UI.Backgrounds
{
    public class BackgroundViewModel
    {
        private readonly IObservable<BackgroundId> _backgroundId;

        public BackgroundViewModel(BackgroundId backgroundId)
            : this(Observable.Return(backgroundId))
        {
        }

        public BackgroundViewModel(IObservable<BackgroundId> backgroundId)
        {
            _backgroundId = backgroundId;
        }

        /// <summary>
        /// Each read returns a new Select, so each subscriber subscribes to the source itself.
        /// </summary>
        public IObservable<string> BackgroundStyleClassName => _backgroundId.Select(backgroundId => backgroundId.ToBackgroundStyleClassName());
    }
}
