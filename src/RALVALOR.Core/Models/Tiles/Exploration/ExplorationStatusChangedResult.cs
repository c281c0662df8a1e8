namespace RALVALOR.Core.Models.Tiles.Exploration
{
    public class ExplorationStatusChangedResult
    {
    }
}
