/*
 * Empty marker component that TileEntity adds to poppy-field tiles.
 */
namespace RALVALOR.Game.Entities.Tiles.PoppyField
{
    public class PoppyFieldTileEntity : TileTypeSpecificEntity { }
}
