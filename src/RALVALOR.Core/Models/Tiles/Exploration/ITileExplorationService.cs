namespace RALVALOR.Core.Models.Tiles.Exploration
{
    public interface ITileExplorationService
    {
    }
}
