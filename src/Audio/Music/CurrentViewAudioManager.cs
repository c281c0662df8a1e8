/*
 * Drives the audio mixer and the Fabric current-view switch from the game's pause state.
 * Initialize seeds the switch with __Default. It then merges pause and forced-pause-change
 * notifications, mapped to the forced pause reason's switch value or to Menu when there is no
 * reason, with resume notifications, mapped to __Default. Each settled value picks a mixer
 * transition and is then written to the same global switch.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Audio.Music
{
    public class CurrentViewAudioManager : IInitializable
    {
        readonly ITickService _tickService;
        readonly AudioMixerTransitionManager _audioMixerTransitionManager;

        [Inject]
        public CurrentViewAudioManager(
            ITickService tickService,
            AudioMixerTransitionManager audioMixerTransitionManager)
        {
            _tickService = tickService;
            _audioMixerTransitionManager = audioMixerTransitionManager;
        }

        public void Initialize()
        {
            // Starts from __Default before any pause event arrives, which is the same value a
            // resume produces.
            FabricEventManager.SetGlobalSwitch(
                FabricGlobalSwitchName.CurrentView__AudioPrioritySwitch,
                FabricCurrentViewValue.__Default.ToString());

            // ThrottleFrame waits for one FixedUpdate frame with no new value before passing on
            // the latest one, so a pause followed at once by a resume yields only __Default.
            Observable.Merge(
                    _tickService.Tick.OnPausedObservable()
                        .Merge(_tickService.Tick.OnForcedPausedChangedAsObservable())
                        .Select(tick => tick.ForcedPauseReason?.ToFabricSwitchValue() ?? FabricCurrentViewValue.Menu),
                    _tickService.Tick.OnResumedAsObservable()
                        .Select(_ => FabricCurrentViewValue.__Default)
                )
                .SmartObserveOnMainThread()
                .ThrottleFrame(1, FrameCountType.FixedUpdate)
                .Subscribe(value =>
                {
                    // __Default and Default both restore the standard mix, and End_Of_Demo and
                    // Game_Over share the event overlay; any other value, such as a forced pause
                    // reason without its own case, falls to the menu overlay.
                    switch (value)
                    {
                        case FabricCurrentViewValue.__Default:
                            _audioMixerTransitionManager.TransitionToStandard();
                            break;
                        case FabricCurrentViewValue.Default:
                            _audioMixerTransitionManager.TransitionToStandard();
                            break;
                        case FabricCurrentViewValue.Menu:
                            _audioMixerTransitionManager.TransitionToPaused();
                            break;
                        case FabricCurrentViewValue.StrategyView:
                            _audioMixerTransitionManager.TransitionToStrategyView();
                            break;
                        case FabricCurrentViewValue.End_Of_Demo:
                        case FabricCurrentViewValue.Game_Over:
                            _audioMixerTransitionManager.TransitionToEventOverlay();
                            break;
                        default:
                            _audioMixerTransitionManager.TransitionToMenuOverlay();
                            break;
                    }

                    // The switch is written after the mixer transition, using the enum member's
                    // name as the switch value, so Fabric receives the same value the mixer acted
                    // on.
                    FabricEventManager.SetGlobalSwitch(
                        FabricGlobalSwitchName.CurrentView__AudioPrioritySwitch, value.ToString());
                })
                .AddToScene();
        }
    }
}
