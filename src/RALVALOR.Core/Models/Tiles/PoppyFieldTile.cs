/*
 * The tile class for poppy fields: it adds nothing to AbstractTile, and TileService makes it for
 * TileType.PoppyField.
 */
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Tiles
{
    public class PoppyFieldTile : AbstractTile
    {
        public PoppyFieldTile(MapTile tile, TileResources resources) : base(tile, resources)
        {
        }
    }
}
