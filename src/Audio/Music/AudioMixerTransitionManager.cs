/*
 * Holds five named snapshots of the injected main mixer and fades to one of them, over the
 * injected time in seconds, each time a Transition method is called. Initialize has to run before
 * any transition, because the snapshot fields stay null until then. FindSnapshot returns null for
 * a name the mixer lacks, and a transition to that snapshot then throws. The update mode is set to
 * unscaled time so fades keep going while the game is paused.
 */
using UnityEngine.Audio;
using Zenject;

namespace RALVALOR.Game.Audio.Music
{
    public class AudioMixerTransitionManager : IInitializable
    {
        private readonly AudioMixer _mainAudioMixer;
        /// <summary>
        /// Duration in seconds passed to every TransitionTo call.
        /// </summary>
        private readonly float _timeToReach;
        
        private AudioMixerSnapshot _standardSnapshot;
        private AudioMixerSnapshot _pausedSnapshot;
        private AudioMixerSnapshot _menuOverlaySnapshot;
        private AudioMixerSnapshot _eventOverlaySnapshot;
        private AudioMixerSnapshot _strategyViewSnapshot;

        [Inject]
        public AudioMixerTransitionManager(AudioMixer mainAudioMixer, float timeToReach)
        {
            _mainAudioMixer = mainAudioMixer;
            _timeToReach = timeToReach;
        }

        public void Initialize()
        {
            // Lets snapshot fades advance when Time.timeScale is 0, for example during the Paused
            // snapshot.
            _mainAudioMixer.updateMode = AudioMixerUpdateMode.UnscaledTime;
            _standardSnapshot = _mainAudioMixer.FindSnapshot("Main");
            _pausedSnapshot = _mainAudioMixer.FindSnapshot("Paused");
            _menuOverlaySnapshot = _mainAudioMixer.FindSnapshot("MenuOverlay");
            _eventOverlaySnapshot = _mainAudioMixer.FindSnapshot("EventOverlay");
            _strategyViewSnapshot = _mainAudioMixer.FindSnapshot("StrategyView");
        } 

        public void TransitionToStandard()
        {
            _standardSnapshot.TransitionTo(_timeToReach);
        }

        public void TransitionToPaused()
        {
            _pausedSnapshot.TransitionTo(_timeToReach);
        }
        
        public void TransitionToMenuOverlay()
        {
            _menuOverlaySnapshot.TransitionTo(_timeToReach);
        }

        public void TransitionToEventOverlay()
        {
            _eventOverlaySnapshot.TransitionTo(_timeToReach);
        }

        public void TransitionToStrategyView()
        {
            _strategyViewSnapshot.TransitionTo(_timeToReach);
        }
    }
}
