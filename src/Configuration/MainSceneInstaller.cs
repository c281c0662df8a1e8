/*
 * Wires the main game scene: the main camera, an input manager on a new GameObject, the camera
 * controller found in the scene, the cheat service with its UI parent, the scene manager, and
 * three localization validators.
 */
using RALVALOR.Game.Cheats;
using RALVALOR.Game.Localization;
using RALVALOR.Game.Scenes;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Configuration {
    public class MainSceneInstaller : MonoInstaller {
        [SerializeField] private Transform uiParent;

        public override void InstallBindings() {
            // Fully qualified because inside this namespace Camera resolves to
            // RALVALOR.Game.Camera. Camera.main is read once during installation, so a camera
            // tagged MainCamera must already exist, or null is bound.
            Container.Bind<UnityEngine.Camera>().FromInstance(UnityEngine.Camera.main).AsSingle();
            Container.Bind<GameInputManager>().FromNewComponentOnNewGameObject().AsCached().NonLazy();
            Container.BindInterfacesAndSelfTo<Camera.CameraController>().FromComponentsInHierarchy().AsSingle();
            // Scoped so that only CheatService receives uiParent when it asks for a Transform.
            Container.Bind<Transform>().FromInstance(uiParent).AsSingle().WhenInjectedInto<CheatService>();
            Container.BindInterfacesAndSelfTo<CheatService>().AsSingle();
            Container.BindInterfacesAndSelfTo<MainSceneManager>().FromNewComponentOnNewGameObject().AsSingle();
            Container.BindInterfacesAndSelfTo<EventLocalizationValidator>().AsSingle();
            Container.BindInterfacesAndSelfTo<JourneyEventLocalizationValidator>().AsSingle();
            Container.BindInterfacesAndSelfTo<StartingOptionLocalizationValidator>().AsSingle();
        }
    }
}
