using RALVALOR.Core.Models.Tiles;

namespace RALVALOR.Core.Models.TileDecorations
{
    /// <summary>
    /// The decorations that the graphics give each kind of tile.
    /// </summary>
    public interface ITileDecorationGraphics
    {
        TileTypeDecorationGraphicsSettings GetDecorationSettings(Biome biome, TileType tileType, TileStyle tileStyle);
    }
}
