/*
 * Holds the main menu's state and actions for MainMenuView. Button visibility is derived from the
 * save service's Status stream, and captions are localized again on each locale change through
 * LocaleChanged. The actions load the main scene, open a sub-screen controller, delete the save
 * after confirmation, or quit. Start and Continue differ only in whether loading from the save
 * game is switched off or on before the same LoadMainScene call, and both do nothing while a scene
 * is already loading.
 */
namespace RALVALOR.Game.UI.MainMenu
{
    using System;
    using Core;
    using Core.Audio.Fabric;
    using Core.Localization;
    using Core.Persistence;
    using Core.Scenes;
    using Core.Util;
    using Core.Util.Logging;
    using Credits;
    using Dialogs;
    using ConfirmationDialog = RALVALOR.Game.UI.Dialogs.ConfirmationDialog;
    using Fabric;
    using QuitConfirmation;
    using Settings;
    using UniRx;
    using Util;

    public class MainMenuViewModel
    {
        private static readonly Logger Logger = LoggerFactory.GetLogger(typeof(MainMenuViewModel));

        private static readonly LocaKey QuitLocaKey = new(TableReferenceId.Main, "game.quitGame");
        private static readonly LocaKey StartGameLocaKey = new(TableReferenceId.Main, "game.startGame");
        private static readonly LocaKey ContinueGameLocaKey = new(TableReferenceId.Main, "game.continueGame");
        private static readonly LocaKey AbandonRunLocaKey = new(TableReferenceId.Main, "game.abandonRun");

        private static readonly LocaKey AbandonRunConfirmationLocaKey =
            new(TableReferenceId.Main, "game.abandonRun.confirmation");

        private static readonly LocaKey PickSpeciesLocaKey = new(TableReferenceId.Main, "game.pickSpecies");
        private static readonly LocaKey MapEditorLocaKey = new(TableReferenceId.Main, "game.mapEditor");
        private static readonly LocaKey CreditsLocaKey = new(TableReferenceId.Main, "game.credits");
        private static readonly LocaKey SettingsLocaKey = new(TableReferenceId.Main, "game.settings");

        private readonly ISceneLoader _sceneLoader;
        private readonly SettingsController _settingsController;
        private readonly CreditsController _creditsController;
        private readonly QuitConfirmationController _quitConfirmationController;
        private readonly ISaveGameService _saveGameService;
        private readonly ILocalizationManager _localizationManager;

        public MainMenuViewModel(ISceneLoader sceneLoader,
            SettingsController settingsController,
            CreditsController creditsController,
            QuitConfirmationController quitConfirmationController,
            ISaveGameService saveGameService,
            ILocalizationManager localizationManager)
        {
            _sceneLoader = sceneLoader;
            _settingsController = settingsController;
            _creditsController = creditsController;
            _quitConfirmationController = quitConfirmationController;
            _saveGameService = saveGameService;
            _localizationManager = localizationManager;

            // The tracker is created once and exposed as a property, so the view's cursor
            // subscription and OnloadClassName read the same tracker.
            MouseMovementTracker = new MouseMovementTracker(25f);
        }

        public void Start()
        {
            // Ignoring clicks during a load stops a second click from playing the sound and
            // calling LoadMainScene again.
            if (_sceneLoader.IsLoading)
            {
                return;
            }

            Logger.LogInfo("Start Game");
            FabricEventManager.PostEvent(FabricEventName.Start, EventAction.PlaySound);

            // The flag is set before LoadMainScene so it is already in place when the scene loads.
            // Continue sets the opposite flag.
            _saveGameService.DisableLoadFromSaveGame();
            _sceneLoader.LoadMainScene();
        }

        /// <summary>
        /// These expression-bodied properties build a new observable chain on each access. Continue
        /// and Abandon share the Ok condition while Start needs None, so while Status is Ongoing
        /// all three buttons are hidden and the loading label shows instead.
        /// </summary>
        public IObservable<bool> CanContinue => _saveGameService.Status.Select(status => status == SaveGameStatus.Ok);
        public IObservable<bool> CanAbandonRun => _saveGameService.Status.Select(status => status == SaveGameStatus.Ok);
        public IObservable<bool> CanStart => _saveGameService.Status.Select(status => status == SaveGameStatus.None);

        public void Continue()
        {
            if (_sceneLoader.IsLoading)
            {
                return;
            }

            Logger.LogInfo("Continue Game");
            FabricEventManager.PostEvent(FabricEventName.Start, EventAction.PlaySound);

            _saveGameService.EnabledLoadFromSaveGame();
            _sceneLoader.LoadMainScene();
        }

        /// <summary>
        /// Returns the subscription to the dialog result. The save is deleted only when the status
        /// is Confirmed; any other status leaves the save untouched.
        /// </summary>
        public IDisposable AbandonRun()
        {
            return UIDialogs.OpenConfirmationDialog(AbandonRunConfirmationLocaKey.Localize(), null, null)
                .Subscribe(status =>
                {
                    if (status == ConfirmationDialog.ConfirmationDialogStatus.Confirmed)
                    {
                        Logger.LogInfo("Abandon Game");
                        _saveGameService.DeleteSaveGame();
                    }
                });
        }

        public void QuitGame()
        {
            // Whether a confirmation dialog appears depends on the build's version type. Without
            // one, the game quits at once through the scene loader.
            if (VersionTypeExtensions.ShowQuitGameConfirmation(GameSettings.Type))
            {
                FabricEventManager.PostEvent(FabricEventName.Close, EventAction.PlaySound);
                _quitConfirmationController.Open();
            }
            else
            {
                Logger.LogInfo("Quit Game");
                _sceneLoader.QuitGame();
            }
        }

        public void Settings()
        {
            FabricEventManager.PostEvent(FabricEventName.Close, EventAction.PlaySound);
            _settingsController.Open();
        }

        public void Credits()
        {
            FabricEventManager.PostEvent(FabricEventName.Close, EventAction.PlaySound);
            _creditsController.Open();
        }

        /// <summary>
        /// Example: if the mouse has moved but Status is Ongoing, the stream emits ("onload",
        /// false) and the class is removed; once Status leaves Ongoing, it emits ("onload", true).
        /// DistinctUntilChanged drops repeated mouse values so that they do not cause extra
        /// emissions.
        /// </summary>
        public IObservable<Tuple<string, bool>> OnloadClassName => Observable
            .CombineLatest(
                MouseMovementTracker.MouseMoved.DistinctUntilChanged(),
                _saveGameService.Status.Select(status => status != SaveGameStatus.Ongoing),
                (mouseMoved, saveGameReady) => mouseMoved && saveGameReady)
            .Select(moved => Tuple.Create("onload", moved));

        public MouseMovementTracker MouseMovementTracker { get; }

        /// <summary>
        /// Each caption looks up its key again on every locale change and converts it to upper
        /// case, so captions follow the selected language.
        /// </summary>
        public IObservable<string> StartGameButtonCaption => LocaleChanged.Select(_ => StartGameLocaKey.Localize().ToAllcaps());
        public IObservable<string> ResumeGameButtonCaption => LocaleChanged.Select(_ => ContinueGameLocaKey.Localize().ToAllcaps());
        public IObservable<string> QuitGameButtonCaption => LocaleChanged.Select(_ => QuitLocaKey.Localize().ToAllcaps());
        public IObservable<string> AbandonRunButtonCaption => LocaleChanged.Select(_ => AbandonRunLocaKey.Localize().ToAllcaps());
        public IObservable<string> PickSpeciesButtonCaption => LocaleChanged.Select(_ => PickSpeciesLocaKey.Localize().ToAllcaps());
        public IObservable<string> MapEditorButtonCaption => LocaleChanged.Select(_ => MapEditorLocaKey.Localize().ToAllcaps());
        public IObservable<string> SettingsButtonCaption => LocaleChanged.Select(_ => SettingsLocaKey.Localize().ToAllcaps());
        public IObservable<string> CreditsButtonCaption => LocaleChanged.Select(_ => CreditsLocaKey.Localize().ToAllcaps());
        public IObservable<string> Version => LocaleChanged.Select(_ => GameSettings.ExtendedVersion);
        public IObservable<string> LoadingLabel => LocaleChanged.Select(_ => LocaKeys.Loading.Localize() + "...");
        public IObservable<bool> LoadingLabelVisible => _saveGameService.Status.Select(status => status == SaveGameStatus.Ongoing);

        /// <summary>
        /// StartWith emits once immediately, so every caption and the version text get a value as
        /// soon as they are subscribed, instead of waiting for the first locale change.
        /// </summary>
        private IObservable<Unit> LocaleChanged => _localizationManager.OnSelectedLocaleChangedAsObservable().StartWith(Unit.Default);
    }
}
