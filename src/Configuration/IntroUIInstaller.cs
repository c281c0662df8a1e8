/*
 * Adds the disclaimer controller on top of the shared UIInstallerBase bindings, pairs it with its
 * inspector-assigned VisualTreeAsset, and creates it eagerly as a singleton.
 */
using RALVALOR.Game.UI.Disclaimer;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Configuration {
    public class IntroUIInstaller : UIInstallerBase {
        [Header("Disclaimer")]
        [SerializeField] private VisualTreeAsset disclaimer;

        public override void InstallBindings() {
            base.InstallBindings();
            BindControllers();
        }

        private void BindControllers() {
            BindController<DisclaimerController>(disclaimer).AsSingle().NonLazy();
        }
    }
}
