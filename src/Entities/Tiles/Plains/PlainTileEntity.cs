/*
 * Empty marker component that TileEntity adds to plain tiles.
 */
namespace RALVALOR.Game.Entities.Tiles.Plains
{
    public class PlainTileEntity : TileTypeSpecificEntity { }
}
