namespace RALVALOR.Core.Models.Game
{
    public struct IGameStatsService
    {
    }
}
