/*
 * Registers the intro scene's existing IntroSceneManager component as a singleton that is created
 * as soon as the container is built.
 */
using RALVALOR.Game.Scenes;
using Zenject;

namespace RALVALOR.Game.Configuration {
    public class IntroSceneInstaller : MonoInstaller {
        public override void InstallBindings() {
            Container.BindInterfacesAndSelfTo<IntroSceneManager>().FromComponentsInHierarchy().AsSingle().NonLazy();
        }
    }
}
