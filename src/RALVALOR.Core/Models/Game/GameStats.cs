namespace RALVALOR.Core.Models.Game
{
    public class GameStats
    {
    }
}
