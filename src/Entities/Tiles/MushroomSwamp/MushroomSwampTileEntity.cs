/*
 * Empty marker component that TileEntity adds to mushroom swamp tiles.
 */
namespace RALVALOR.Game.Entities.Tiles.MushroomSwamp
{
    public class MushroomSwampTileEntity : TileTypeSpecificEntity { }
}
