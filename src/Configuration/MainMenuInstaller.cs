/*
 * Sets up the main menu scene with a scene-scoped SceneDisposable singleton, plus a scene manager
 * and an input manager that are each created on a fresh GameObject when the container is built.
 */
using RALVALOR.Core.Util.UniRx;
using RALVALOR.Game.Scenes;
using Zenject;

namespace RALVALOR.Game.Configuration {
    public class MainMenuInstaller : MonoInstaller {
        public override void InstallBindings() {
            Container.BindInterfacesAndSelfTo<SceneDisposable>().AsSingle();
            Container.BindInterfacesAndSelfTo<MainMenuSceneManager>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<MainMenuInputManager>().FromNewComponentOnNewGameObject().AsCached().NonLazy();
        }
    }
}
