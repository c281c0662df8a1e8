using System;
using UniRx;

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
        IObservable<Unit> OnGameOverAsObservable();
    }
}
