namespace RALVALOR.Core.Models.Game
{
    public interface IGameStatsService
    {
        /// <summary>
        /// The stats of the run so far.
        /// </summary>
        GameStats GameStats { get; }
    }
}
