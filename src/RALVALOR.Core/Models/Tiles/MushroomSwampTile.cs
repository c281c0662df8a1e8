/*
 * The tile class for mushroom swamps: it adds nothing to AbstractTile, and TileService makes it
 * for TileType.MushroomSwamp.
 */
using RALVALOR.Core.Maps;
using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Tiles
{
    public class MushroomSwampTile : AbstractTile
    {
        public MushroomSwampTile(MapTile tile, TileResources resources) : base(tile, resources)
        {
        }
    }
}
