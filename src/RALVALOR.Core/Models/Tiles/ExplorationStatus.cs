using RALVALOR.Core.Models.Tiles.Exploration;

namespace RALVALOR.Core.Models.Tiles
{
    /// <summary>
    /// Further names of the tile exploration statuses.
    /// </summary>
    public static class ExplorationStatus
    {
        public const TileExplorationStatus Unexplored = TileExplorationStatus.Hidden;
    }
}
