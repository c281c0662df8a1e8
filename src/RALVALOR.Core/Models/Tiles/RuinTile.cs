/*
 * A ruin tile, adding no members; it passes its map data and resources to AbstractTile.
 */
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Tiles
{
    public class RuinTile : AbstractTile
    {
        public RuinTile(MapTile tile, TileResources resources) : base(tile, resources)
        {
        }
    }
}
