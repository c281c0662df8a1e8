/*
 * Creates the main menu UI on startup and binds it to a MainMenuViewModel. The view model is built
 * from the injected scene loader, save service and localization manager, plus the settings,
 * credits and quit-confirmation controllers that the menu opens.
 */
namespace RALVALOR.Game.UI.MainMenu
{
    using Core.Audio.Fabric;
    using Core.Localization;
    using Core.Persistence;
    using Core.Scenes;
    using Credits;
    using QuitConfirmation;
    using Settings;
    using UniRx;
    using Util.UiToolkit.Extensions;
    using Zenject;

    public class MainMenuController : Controller, IInitializable
    {
        [Inject]
        private ISceneLoader _sceneLoader;

        [Inject]
        private CreditsController _creditsController;

        [Inject]
        private SettingsController _settingsController;

        [Inject]
        private QuitConfirmationController _quitConfirmationController;

        [Inject]
        private ISaveGameService _saveGameService;

        [Inject]
        private ILocalizationManager _localizationManager;

        public void Initialize()
        {
            CreateUiElementInstance();
        }

        protected override void OnUiElementCreated()
        {
            Root.As<MainMenuView>()
                .Bind(new MainMenuViewModel(_sceneLoader,
                        _settingsController,
                        _creditsController,
                        _quitConfirmationController,
                        _saveGameService,
                        _localizationManager)
                ).AddTo(this);

            // SendToBack moves the menu root to the start of its parent's children, so any sibling
            // elements are drawn above it.
            Root.SendToBack();
        }

        /// <summary>
        /// Returns true. The menu view sets its own "onload" class through the view model's
        /// OnloadClassName stream.
        /// </summary>
        protected override bool ManualOnload => true;
    }
}
