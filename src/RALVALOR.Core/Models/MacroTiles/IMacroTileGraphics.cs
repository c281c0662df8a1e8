using RALVALOR.Core.Models.Tiles;

namespace RALVALOR.Core.Models.MacroTiles
{
    /// <summary>
    /// The macro-tile sprites that the graphics have for each kind of tile.
    /// </summary>
    public interface IMacroTileGraphics
    {
        int GetNumberOfMacroTileSprites(Biome biome, TileType tileType, TileStyle tileStyle, MacroTileSize size);
    }
}
