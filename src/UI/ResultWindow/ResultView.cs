/*
 * Fills the end-of-game result window from a ResultViewModel. It first tags the root with a class
 * derived from the game outcome, then sets static texts. It adds one child view per statistic
 * through the injected factory and wires each button's caption and click handler. Two of the
 * buttons are shown or hidden by flags from the view model. Subscriptions are added to this view,
 * which Bind returns.
 */
#nullable enable

using System;
using RALVALOR.Game.UI.Factories;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.ResultWindow
{
    public class ResultView : View<ResultViewModel>
    {
        public override IDisposable Bind(ResultViewModel viewModel)
        {
            // The class name comes from the success status, so the stylesheet can style the window
            // differently for each outcome.
            _root.AddToClassList(viewModel.ClassName);

            _titleLabel.text = viewModel.GameStatusTitle;
            _descriptionLabel.text = viewModel.GameStatusDescription;

            _scoreLabel.text = viewModel.ScoreLabel;
            _scoreValue.text = viewModel.ScoreValue;
            
            // Fills the stats container with one ResultStatView per item of viewModel.Stats, each
            // created by the injected factory.
            _stats.Bind(viewModel.Stats, _resultStatViewFactory.Create).AddTo(this);

            _restartButton.text = viewModel.RestartButtonCaption;
            _restartButton.Bind(viewModel.Restart).AddTo(this);

            _discordChannelButton.text = viewModel.OpenDiscordChannelButtonCaption;
            _discordChannelButton.Bind(viewModel.OpenDiscordChannel).AddTo(this);

            // Visibility is set once from the view model flag; it is not re-evaluated later.
            _steamFullVersionButton.SetDisplay(viewModel.SteamFullVersionButtonVisible);
            _steamFullVersionButton.text = viewModel.SteamFullVersionButtonCaption;
            _steamFullVersionButton.Bind(viewModel.ShowSteamFullVersionOverlay).AddTo(this);

            _goToMainMenuButton.text = viewModel.GoToMainMenuButtonCaption;
            _goToMainMenuButton.Bind(viewModel.GoToMainMenu).AddTo(this);

            _discordChannelButton.text = viewModel.OpenDiscordChannelButtonCaption;
            _discordChannelButton.Bind(viewModel.OpenDiscordChannel).AddTo(this);

            _feedbackSurveyButton.text = viewModel.OpenFeedbackSurveyButtonCaption;
            _feedbackSurveyButton.SetDisplay(viewModel.OpenFeedbackSurveyButtonVisible);
            _feedbackSurveyButton.Bind(viewModel.OpenFeedbackSurvey).AddTo(this);
            
            return this;
        }

        /// <summary>
        /// Injected and used as the item factory for the stats list; it must be present before Bind
        /// runs.
        /// </summary>
        [Inject] private ViewFactory<ResultStatView>? _resultStatViewFactory;

        [Q("root")] private VisualElement? _root;
        
        [Q("title")] private Label? _titleLabel;
        [Q("description")] private Label? _descriptionLabel;
        
        [Q("score.label")] private Label? _scoreLabel;
        [Q("score.value")] private Label? _scoreValue;

        [Q("stats")] private VisualElement? _stats;

        [Q("restart-button")] private Button? _restartButton;
        [Q("main-menu-button")] private Button? _goToMainMenuButton;
        [Q("feedback-survey-button")] private Button? _feedbackSurveyButton;
        [Q("discord-channel-button")] private Button? _discordChannelButton;
        [Q("steam-full-version-button")] private Button? _steamFullVersionButton;
    }
}
