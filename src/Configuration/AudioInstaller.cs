/*
 * Registers the scene's audio services as singletons in the Zenject container. These are the
 * inspector-assigned mixer, the music and mixer-transition managers, audio settings, Fabric
 * initialisation, and the Fabric event manager wrapper with its instance holder.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Game.Audio.Fabric;
using RALVALOR.Game.Audio.Music;
using RALVALOR.Game.Settings;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace RALVALOR.Game.Configuration
{
    public class AudioInstaller : MonoInstaller
    {
        [SerializeField] private AudioMixer mainAudioMixer;
        /// <summary>
        /// Injected into AudioMixerTransitionManager as a bare float; see the conditional binding
        /// below.
        /// </summary>
        [SerializeField] private float audioMixerSnapshotTransitionTimeToReach;

        public override void InstallBindings()
        {
            Container.Bind<AudioMixer>().FromInstance(mainAudioMixer).AsSingle();
            
            Container.BindInterfacesAndSelfTo<SceneMusicManager>().AsSingle();
            
            // A bare float binding would match any float dependency, so WhenInjectedInto limits it
            // to AudioMixerTransitionManager.
            Container.Bind<float>().FromInstance(audioMixerSnapshotTransitionTimeToReach)
                .WhenInjectedInto<AudioMixerTransitionManager>();
            
            Container.BindInterfacesAndSelfTo<AudioMixerTransitionManager>().AsSingle();
            
            Container.BindInterfacesAndSelfTo<AudioSettingsService>().AsSingle();
            
            Container.BindInterfacesAndSelfTo<FabricInitializer>().AsSingle();
            
            Container.BindInterfacesAndSelfTo<FabricEventManagerWrapper>().AsSingle();
            Container.BindInterfacesAndSelfTo<FabricEventManagerWrapperInstanceHolder>().AsSingle();
        }
    }
}
