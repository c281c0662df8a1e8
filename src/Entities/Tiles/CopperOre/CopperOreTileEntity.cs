/*
 * Empty marker component that TileEntity adds to copper-ore tiles.
 */
namespace RALVALOR.Game.Entities.Tiles.CopperOre
{
    public class CopperOreTileEntity : TileTypeSpecificEntity { }
}
