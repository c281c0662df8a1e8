/*
 * Binds the main menu's buttons and labels to the view model. Each button gets a localized caption
 * stream, and some also get a visibility stream and a click action. The version and loading labels
 * follow their own streams. Cursor visibility and the template's "onload" class both depend on the
 * tracker's MouseMoved stream, and the class also depends on the save status.
 */
namespace RALVALOR.Game.UI.MainMenu
{
    using System;
    using Core.Localization;
    using Core.Util.Logging;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UIElements;
    using Util.UiToolkit.Extensions;
    using Button = UnityEngine.UIElements.Button;
    using Cursor = UnityEngine.Cursor;

    public class MainMenuView : View<MainMenuViewModel>
    {
        [Q("start-game")]
        private Button _startGameButton;

        [Q("continue-game")]
        private Button _continueButton;

        [Q("abandon-run")]
        private Button _abandonRunButton;

        [Q("pick-species")]
        private Button _pickSpeciesButton;

        [Q("map-editor")]
        private Button _mapEditorButton;

        [Q("credits")]
        private Button _creditsButton;

        [Q("settings")]
        private Button _settingsButton;

        [Q("quit-game")]
        private Button _quitGameButton;

        [Q("version")]
        private Label _versionLabel;

        [Q("loading")]
        private Label _loadingLabel;

        public override IDisposable Bind(MainMenuViewModel viewModel)
        {
            // The class is applied only when the mouse has moved and no save operation is Ongoing
            // (see OnloadClassName).
            TemplateRoot.BindClass(viewModel.OnloadClassName).AddTo(this);

            // Cursor.visible is set directly from each MouseMoved value, so the cursor hides
            // whenever the tracker reports false.
            viewModel.MouseMovementTracker.MouseMoved
                .Subscribe(value => { Cursor.visible = value; })
                .AddTo(this);

            // Start, Continue and Abandon are each displayed only for one save status. Start is
            // offered when there is no save, while Continue and Abandon need a save whose status
            // is Ok.
            _startGameButton.Bind(viewModel.StartGameButtonCaption).AddTo(this);
            _startGameButton.BindDisplay(viewModel.CanStart).AddTo(this);
            _startGameButton.Bind(viewModel.Start).AddTo(this);

            _continueButton.Bind(viewModel.ResumeGameButtonCaption).AddTo(this);
            _continueButton.BindDisplay(viewModel.CanContinue).AddTo(this);
            _continueButton.Bind(viewModel.Continue).AddTo(this);

            _quitGameButton.Bind(viewModel.QuitGameButtonCaption).AddTo(this);
            _quitGameButton.Bind(viewModel.QuitGame).AddTo(this);

            _abandonRunButton.Bind(viewModel.AbandonRunButtonCaption).AddTo(this);
            _abandonRunButton.BindDisplay(viewModel.CanAbandonRun).AddTo(this);
            _abandonRunButton.Bind(viewModel.AbandonRun).AddTo(this);

            _pickSpeciesButton.Bind(viewModel.PickSpeciesButtonCaption).AddTo(this);
            // Species picking and the map editor get captions, but they are disabled and hidden,
            // and they have no click binding.
            _pickSpeciesButton.SetEnabled(false);
            _pickSpeciesButton.SetDisplay(false);

            _mapEditorButton.Bind(viewModel.MapEditorButtonCaption).AddTo(this);
            _mapEditorButton.SetEnabled(false);
            _mapEditorButton.SetDisplay(false);

            _settingsButton.Bind(viewModel.SettingsButtonCaption).AddTo(this);
            _settingsButton.Bind(viewModel.Settings).AddTo(this);

            _creditsButton.Bind(viewModel.CreditsButtonCaption).AddTo(this);
            _creditsButton.Bind(viewModel.Credits).AddTo(this);

            // The version text comes from GameSettings and is emitted again on each locale change.
            _versionLabel.Bind(viewModel.Version).AddTo(this);

            _loadingLabel.Bind(viewModel.LoadingLabel).AddTo(this);
            // The loading label is displayed only while the save status is Ongoing.
            _loadingLabel.BindDisplay(viewModel.LoadingLabelVisible).AddTo(this);

            return this;
        }
    }
}
