/*
 * Binds project-level UI by creating a UIProject GameObject as the UI parent, running the base UI
 * bindings and binding one SceneTransitionController built from the sceneTransition asset.
 */
using RALVALOR.Game.UI.SceneTransition;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Configuration
{
    public class ProjectUIInstaller : UIInstallerBase
    {
        [SerializeField] private VisualTreeAsset sceneTransition;

        private void Awake()
        {
            // Is never destroyed, so that removing of the UI works correctly.
            DontDestroyOnLoad(uiParent);
        }

        public override void InstallBindings()
        {
            uiParent = new GameObject("UIProject");
            base.InstallBindings();

            BindController<SceneTransitionController>(sceneTransition).AsSingle();
        }
    }
}
