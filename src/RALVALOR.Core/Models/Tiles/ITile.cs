using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Tiles
{
    /// <summary>
    /// A tile of the map.
    /// </summary>
    public interface ITile
    {
        Position Position { get; }

        ITileExploration Exploration { get; }

        ITileWater TileWater { get; }

        IMovementCosts MovementCosts { get; }

        /// <summary>
        /// The locust hive that covers the tile, if one does.
        /// </summary>
        Optional<ILocustHive> LocustHive { get; }
    }
}
