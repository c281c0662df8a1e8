using System;
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Game
{
    public enum GameStatus
    {
        Running,
        GameOver
    }

    public interface IGameService
    {
        GameStatus GameStatus { get; }

        /// <summary>
        /// How the run ended (once it is over).
        /// </summary>
        SuccessStatus SuccessStatus { get; }

        IObservable<SuccessStatus> OnGameOverAsObservable();

        /// <summary>
        /// The player ends the run.
        /// </summary>
        void EndRun();
    }
}
