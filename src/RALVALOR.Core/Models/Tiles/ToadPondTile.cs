/*
 * A toad pond tile; toads grow only if its TileResources were built for TileType.ToadPond.
 */
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Tiles
{
    public class ToadPondTile : AbstractTile
    {
        public ToadPondTile(MapTile tile, TileResources resources) : base(tile, resources)
        {
        }
    }
}
