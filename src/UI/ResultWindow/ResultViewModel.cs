/*
 * Supplies the result window's texts, statistics and button actions for a finished game. It is
 * built from the outcome status, the game statistics, the scene loader and the distribution
 * platform service. Every text is localized when its property is read, and button captions are
 * upper-cased. Scene-changing actions are ignored while a scene is already loading. The other
 * actions play the click sound and then open an external link or the store overlay.
 */
#nullable enable

using System.Collections.Generic;
using RALVALOR.Core;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.DistributionPlatform;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Util;
using UnityEngine;

namespace RALVALOR.Game.UI.ResultWindow
{
    public class ResultViewModel
    {
        private static readonly LocaKey ScoreLocaKey = new(TableReferenceId.MainTable, "game.stats.Score.title");

        private static readonly LocaKey DaysSurvivedLocaKey =
            new(TableReferenceId.MainTable, "game.stats.DaysSurvived.title");

        private static readonly LocaKey TotalNumberOfAgentsLocaKey =
            new(TableReferenceId.MainTable, "game.stats.TotalNumberOfAgents.title");

        private static readonly LocaKey AgentsSurvivedLocaKey =
            new(TableReferenceId.MainTable, "game.stats.AgentsSurvived.title");

        private static readonly LocaKey NumberOfBuildingUpgradesLocaKey =
            new(TableReferenceId.MainTable, "game.stats.NumberOfBuildingUpgrades.title");

        private static readonly LocaKey ResourcesProducedLocaKey =
            new(TableReferenceId.MainTable, "game.stats.ResourcesProduced.title");

        private static readonly LocaKey RestartLocaKey = new(TableReferenceId.MainTable, "game.restart");
        private static readonly LocaKey MainMenuLocaKey = new(TableReferenceId.MainTable, "game.mainMenu");
        private static readonly LocaKey FeedbackSurveyLocaKey = new(TableReferenceId.MainTable, "game.feedbackSurvey");
        private static readonly LocaKey DiscordChannelLocaKey = new(TableReferenceId.MainTable, "game.discordChannel");

        private static readonly LocaKey SteamFullVersionLocaKey =
            new(TableReferenceId.MainTable, "game.steamFullVersion");

        private readonly SuccessStatus _successStatus;
        private readonly GameStats _gameStats;
        private readonly ISceneLoader _sceneLoader;
        private readonly IDistributionPlatformService _distributionPlatformService;

        public ResultViewModel(
            IDistributionPlatformService distributionPlatformService,
            SuccessStatus successStatus,
            GameStats gameStats,
            ISceneLoader sceneLoader)
        {
            _distributionPlatformService = distributionPlatformService;
            _successStatus = successStatus;
            _gameStats = gameStats;
            _sceneLoader = sceneLoader;
        }

        /// <summary>
        /// The same status yields the title, description and this kebab-case class name, so the
        /// styling and the texts always describe the same outcome.
        /// </summary>
        public string ClassName => _successStatus.ToKebabCase();

        public string GameStatusTitle => _successStatus.ToTitleLocaKey().Localize();
        public string GameStatusDescription => _successStatus.ToDescriptionLocaKey().Localize();
        /// <summary>
        /// The colon is appended after localization, so it is not part of the localized text.
        /// </summary>
        public string ScoreLabel => ScoreLocaKey.Localize() + ":";
        /// <summary>
        /// Shown with the default ToString of the score, without number formatting or grouping.
        /// </summary>
        public string ScoreValue => _gameStats.Score.ToString();

        /// <summary>
        /// Iterator property: each enumeration builds five new ResultStatViewModel instances in a
        /// fixed order and localizes their labels again. Enumerating it twice gives separate
        /// objects.
        /// </summary>
        public IEnumerable<ResultStatViewModel> Stats
        {
            get
            {
                yield return new ResultStatViewModel(
                    DaysSurvivedLocaKey.Localize() + ":",
                    _gameStats.DaysSurvived.ToString());

                yield return new ResultStatViewModel(
                    TotalNumberOfAgentsLocaKey.Localize() + ":",
                    _gameStats.TotalNumberOfAgents.ToString());

                yield return new ResultStatViewModel(
                    AgentsSurvivedLocaKey.Localize() + ":",
                    _gameStats.AgentsSurvived.ToString());

                yield return new ResultStatViewModel(
                    NumberOfBuildingUpgradesLocaKey.Localize() + ":",
                    _gameStats.NumberOfBuildingUpgrades.ToString());

                yield return new ResultStatViewModel(
                    ResourcesProducedLocaKey.Localize() + ":",
                    _gameStats.ResourcesProduced.ToString());
            }
        }

        public string GoToMainMenuButtonCaption => MainMenuLocaKey.Localize().ToAllcaps();

        /// <summary>
        /// Whether the store button appears depends only on the build type from GameSettings, not
        /// on the platform service.
        /// </summary>
        public bool SteamFullVersionButtonVisible => GameSettings.Type.ShowWishlistFullVersionButton();
        public string SteamFullVersionButtonCaption => SteamFullVersionLocaKey.Localize().ToAllcaps();

        /// <summary>
        /// Leaving while a scene load is in progress is ignored, so repeated clicks start only one
        /// load. The click sound plays only when a load is actually started.
        /// </summary>
        public void GoToMainMenu()
        {
            if (_sceneLoader.IsLoading)
            {
                return;
            }

            FabricEventManager.PostEvent(FabricEventName.GUIButtonClick);
            _sceneLoader.LoadMainMenuScene();
        }

        public string RestartButtonCaption => RestartLocaKey.Localize().ToAllcaps();

        /// <summary>
        /// Same guard as GoToMainMenu. A restart reloads the main scene instead of the main menu.
        /// </summary>
        public void Restart()
        {
            if (_sceneLoader.IsLoading)
            {
                return;
            }

            FabricEventManager.PostEvent(FabricEventName.GUIButtonClick);
            _sceneLoader.LoadMainScene();
        }

        public string OpenDiscordChannelButtonCaption => DiscordChannelLocaKey.Localize().ToAllcaps();

        /// <summary>
        /// Has no loading guard; it only opens the configured link in the external handler that
        /// Application.OpenURL uses.
        /// </summary>
        public void OpenDiscordChannel()
        {
            FabricEventManager.PostEvent(FabricEventName.GUIButtonClick);
            Application.OpenURL(GameSettings.DiscordLink);
        }
        
        /// <summary>
        /// Delegates opening the store page to the distribution platform service.
        /// </summary>
        public void ShowSteamFullVersionOverlay()
        {
            FabricEventManager.PostEvent(FabricEventName.GUIButtonClick);
            _distributionPlatformService.ActivateFullVersionOverlayToStore();
        }
        
        public bool OpenFeedbackSurveyButtonVisible => GameSettings.Type.ShowFeedbackSurveyButton();
        public string OpenFeedbackSurveyButtonCaption => FeedbackSurveyLocaKey.Localize().ToAllcaps();

        /// <summary>
        /// Visibility of this action's button comes from OpenFeedbackSurveyButtonVisible, which
        /// depends on the build type.
        /// </summary>
        public void OpenFeedbackSurvey()
        {
            FabricEventManager.PostEvent(FabricEventName.GUIButtonClick);
            Application.OpenURL(GameSettings.FeedbackSurveyLink);
        }
    }
}
