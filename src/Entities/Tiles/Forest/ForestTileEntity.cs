/*
 * Empty marker component that TileEntity adds to forest tiles.
 */
namespace RALVALOR.Game.Entities.Tiles.Forest
{
    public class ForestTileEntity : TileTypeSpecificEntity { }
}
