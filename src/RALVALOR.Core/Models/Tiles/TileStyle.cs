/*
 * The two styles a tile can have, as ITile.Style gives them.
 */
namespace RALVALOR.Core.Models.Tiles
{
    public enum TileStyle
    {
        Style1,
        Style2,
    }
}
