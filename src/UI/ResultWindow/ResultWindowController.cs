/*
 * Controls the result window element. Initialize registers it for show/hide events under the
 * ResultWindow id. While it is shown, the GameOver forced pause applies. When the element is
 * created, a ResultViewModel is built from the current game outcome and statistics and bound to
 * the ResultView. The window is then brought to the front.
 */
#nullable enable

using RALVALOR.Core.DistributionPlatform;
using RALVALOR.Core.Models.Game;
using RALVALOR.Core.Scenes;
using RALVALOR.Core.Time;
using RALVALOR.Core.UI;
using RALVALOR.Game.Util.UiToolkit.Extensions;
using UniRx;
using UnityEngine.UIElements;
using Zenject;

namespace RALVALOR.Game.UI.ResultWindow
{
    public class ResultWindowController : UiElementController, IInitializable
    {
        [Inject] private IDistributionPlatformService? _distributionPlatformService;
        [Inject] private IGameService? _gameService;
        [Inject] private IGameStatsService? _gameStatsService;
        [Inject] private ISceneLoader? _sceneLoader;

        public void Initialize()
        {
            SetupWindowShowHideEvents(UIElementId.ResultWindow);
        }

        /// <summary>
        /// Declares the GameOver reason as this element's forced pause.
        /// </summary>
        protected override ForcedPauseReason? ForcedPause => ForcedPauseReason.GameOver;

        protected override void OnUiElementCreated()
        {
            // The outcome and statistics are read here, when the element is created, so the window
            // shows the values at that moment.
            var viewModel = new ResultViewModel(
                _distributionPlatformService!,
                _gameService!.SuccessStatus,
                _gameStatsService!.GameStats,
                _sceneLoader!);
            
            Root.As<ResultView>()
                .Bind(viewModel)
                .AddTo(UIDocumentGameObject);
            
            // Brought to the front after binding, so the result window is drawn above other
            // elements.
            Root.BringToFront();
        }
    }
}
