/*
 * Empty marker component that TileEntity adds to toad pond tiles.
 */
namespace RALVALOR.Game.Entities.Tiles.ToadPond
{
    public class ToadPondTileEntity : TileTypeSpecificEntity { }
}
