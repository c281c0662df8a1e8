/*
 * A copper ore tile. It adds nothing to the base tile, so all of its behaviour comes from
 * AbstractTile.
 */
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Tiles
{
    public class CopperOreTile : AbstractTile
    {
        public CopperOreTile(MapTile tile, TileResources resources) : base(tile, resources)
        {
        }
    }
}
