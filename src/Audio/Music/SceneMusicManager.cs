/*
 * Turns the scene loader's enter and exit notifications into Fabric music events. Both
 * subscriptions go through SmartObserveOnMainThread and are handed to AddToProject. Each scene id
 * maps to its own enter or exit event name.
 */
using System;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using Zenject;

namespace RALVALOR.Game.Audio.Music {
    public class SceneMusicManager : IInitializable {
        private readonly ISceneLoader _sceneLoader;
        private readonly AudioMixerTransitionManager _audioMixerTransitionManager;

        [Inject]
        public SceneMusicManager(
            ISceneLoader sceneLoader,
            AudioMixerTransitionManager audioMixerTransitionManager
        ) {
            _sceneLoader = sceneLoader;
            _audioMixerTransitionManager = audioMixerTransitionManager;
        }

        public void Initialize() {
            _sceneLoader.OnSceneEnterAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(sceneId => {
                    var fabricEventName = sceneId.ToEnterSceneFabricEventName();
                    
                    // On enter, the mixer goes back to the standard transition and currentScene is
                    // updated before the enter event is posted.
                    _audioMixerTransitionManager.TransitionToStandard();
                    // The switch value is the scene id's enum name.
                    FabricEventManager.SetGlobalSwitch(
                        FabricGlobalSwitchName.currentScene, 
                        sceneId.ToString()
                    );
                    
                    FabricEventManager.PostEvent(fabricEventName);
                })
                .AddToProject();

            _sceneLoader.OnSceneExitAsObservable()
                .SmartObserveOnMainThread()
                .Subscribe(sceneId => {
                    // Exit only posts the exit event and changes neither the mixer nor any switch.
                    var fabricEventName = sceneId.ToExitSceneFabricEventName();
                    FabricEventManager.PostEvent(fabricEventName);
                })
                .AddToProject();
        }
    }
}
