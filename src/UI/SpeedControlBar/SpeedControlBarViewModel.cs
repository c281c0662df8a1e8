/*
 * Turns the game's Tick into observables and click handlers for the speed-control bar. Display
 * values come from the Tick's state stream, whose bool the code treats as paused. Speed text and
 * active classes come from its speed stream, and each property access builds a new chain. Click
 * handlers check the matching Can… guard first and, only when it passes, play the UI sound and
 * change the Tick.
 */
using System;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Game.UI.SpeedControlBar
{
    public class SpeedControlBarViewModel
    {
        private static readonly LocaKey SpeedLocaKey = new(TableReferenceId.Hud, "speed");
        private static readonly LocaKey PausedLocaKey = new(TableReferenceId.Hud, "paused");

        private readonly Tick _tick;

        public SpeedControlBarViewModel(Tick tick)
        {
            _tick = tick;
        }

        public string SpeedLabel => $"<allcaps>{SpeedLocaKey.Localize()}</allcaps>";
        /// <summary>
        /// When the state stream emits true, the paused label and play button show while the speed
        /// label, speed number and pause button hide; false reverses all five.
        /// </summary>
        public IObservable<bool> SpeedLabelVisible => PausedLabelVisible.Select(isPaused => !isPaused);

        public string PausedLabel => $"<allcaps>{PausedLocaKey.Localize()}</allcaps>";
        public IObservable<bool> PausedLabelVisible => _tick.OnStateChangedAsObservable();

        /// <summary>
        /// A Speed of 2 is rendered as "&lt;allcaps&gt;2x&lt;/allcaps&gt;", using the value's
        /// default string form.
        /// </summary>
        public IObservable<string> SpeedNumber => _tick.OnSpeedChangedAsObservable()
            .Select(tick => $"<allcaps>{tick.Speed}x</allcaps>");

        public IObservable<bool> SpeedNumberVisible => SpeedLabelVisible;

        public IObservable<bool> PlayButtonVisible => _tick.OnStateChangedAsObservable();
        public IObservable<bool> PauseButtonVisible => _tick.OnStateChangedAsObservable().Select(isPaused => !isPaused);

        /// <summary>
        /// For SpeedLevel 2, the three properties emit ("active", false), ("active", true) and
        /// ("active", false), marking only the second button.
        /// </summary>
        public IObservable<Tuple<string, bool>> Speed1ButtonActiveClass =>
            _tick.OnSpeedChangedAsObservable().Select(tick => new Tuple<string, bool>("active", tick.SpeedLevel == 1));

        public IObservable<Tuple<string, bool>> Speed2ButtonActiveClass =>
            _tick.OnSpeedChangedAsObservable().Select(tick => new Tuple<string, bool>("active", tick.SpeedLevel == 2));

        public IObservable<Tuple<string, bool>> Speed3ButtonActiveClass =>
            _tick.OnSpeedChangedAsObservable().Select(tick => new Tuple<string, bool>("active", tick.SpeedLevel == 3));

        public void PauseButtonClick()
        {
            // When the guard fails the click is ignored entirely, including the sound.
            if (_tick.CanPause)
            {
                FabricEventManager.PostEvent(FabricEventName.UiClose);
                _tick.Pause();
            }
        }

        public void PlayButtonClick()
        {
            if (_tick.CanResume)
            {
                FabricEventManager.PostEvent(FabricEventName.UiClose);
                _tick.Resume();
            }
        }

        public void Speed1ButtonClick()
        {
            if (_tick.CanSetSpeedLevel(1))
            {
                FabricEventManager.PostEvent(FabricEventName.UiClose);
                _tick.SetSpeedLevel(1);
            }
        }

        public void Speed2ButtonClick()
        {
            if (_tick.CanSetSpeedLevel(2))
            {
                FabricEventManager.PostEvent(FabricEventName.UiClose);
                _tick.SetSpeedLevel(2);
            }
        }

        public void Speed3ButtonClick()
        {
            if (_tick.CanSetSpeedLevel(3))
            {
                FabricEventManager.PostEvent(FabricEventName.UiClose);
                _tick.SetSpeedLevel(3);
            }
        }
    }
}
