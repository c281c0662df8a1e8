/*
 * Empty marker component that TileEntity adds to ruin tiles.
 */
namespace RALVALOR.Game.Entities.Tiles.Ruin
{
    public class RuinTileEntity : TileTypeSpecificEntity { }
}
