/*
 * Builds the main menu's UI layer. After the shared UIInstallerBase bindings, each of the five
 * windows gets a controller paired with its inspector-assigned VisualTreeAsset.
 */
using RALVALOR.Game.UI.Credits;
using RALVALOR.Game.UI.MainMenu;
using RALVALOR.Game.UI.MainMenuCheatWindow;
using RALVALOR.Game.UI.QuitConfirmation;
using RALVALOR.Game.UI.Settings;
using UnityEngine;
using UnityEngine.UIElements;

namespace RALVALOR.Game.Configuration {
    public class MainMenuUIInstaller : UIInstallerBase {
        [Header("Main Menu")]
        [SerializeField] private VisualTreeAsset mainMenu;
        [Header("Credits")]
        [SerializeField] private VisualTreeAsset credits;
        [Header("Settings")]
        [SerializeField] private VisualTreeAsset settings;
        [Header("Main Menu Cheat Menu")]
        [SerializeField] private VisualTreeAsset mainMenuCheatWindow;
        [Header("Quit Confirmation")]
        [SerializeField] private VisualTreeAsset quitConfirmation;

        public override void InstallBindings() {
            base.InstallBindings();
            BindControllers();
        }

        private void BindControllers() {
            // NonLazy constructs all five controllers when the container is built rather than on
            // first request, and AsSingle keeps one instance of each.
            BindController<MainMenuController>(mainMenu).AsSingle().NonLazy();
            BindController<CreditsController>(credits).AsSingle().NonLazy();
            BindController<SettingsController>(settings).AsSingle().NonLazy();
            BindController<MainMenuCheatWindowController>(mainMenuCheatWindow).AsSingle().NonLazy();
            BindController<QuitConfirmationController>(quitConfirmation).AsSingle().NonLazy();
        }
    }
}
