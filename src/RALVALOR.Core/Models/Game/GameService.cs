using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.UI;
using UniRx;

namespace RALVALOR.Core.Models.Game
{
    /// <summary>
    /// Whether the run goes on; when it is over, the result is shown (a demo's or playtest's disclaimer first). The
    /// run is lost when its last member is.
    /// </summary>
    public class GameService : IGameService
    {
        private readonly IUIElementService _uiElementService;
        private readonly Subject<SuccessStatus> _gameOver = new();

        public GameService(IUIElementService uiElementService, IAgentService agentService)
        {
            _uiElementService = uiElementService;
            agentService.AliveAgents.ObserveCountChanged().Where(count => count == 0)
                .Subscribe(_ => GameOver(SuccessStatus.Defeat));
        }

        public GameStatus GameStatus { get; private set; } = GameStatus.Running;

        public SuccessStatus SuccessStatus { get; private set; }

        public IObservable<SuccessStatus> OnGameOverAsObservable() => _gameOver;

        public void EndRun()
        {
            GameOver(SuccessStatus.Abandoned);
        }

        /// <summary>
        /// Ends the run; a run ends only once.
        /// </summary>
        public void GameOver(SuccessStatus successStatus)
        {
            if (GameStatus == GameStatus.GameOver)
            {
                return;
            }

            GameStatus = GameStatus.GameOver;
            SuccessStatus = successStatus;
            _gameOver.OnNext(successStatus);
            _uiElementService.ShowUiElement(GameSettings.Type.ShowResultWindowDisclaimer()
                ? UIElementId.ResultWindowDisclaimer
                : UIElementId.ResultWindow);
        }
    }
}
