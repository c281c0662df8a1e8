/*
 * Empty marker component that TileEntity adds to rock tiles.
 */
namespace RALVALOR.Game.Entities.Tiles.Rock
{
    public class RockTileEntity : TileTypeSpecificEntity { }
}
