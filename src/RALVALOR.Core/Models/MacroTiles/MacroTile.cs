using RALVALOR.Core.Models.Tiles;

namespace RALVALOR.Core.Models.MacroTiles
{
    /// <summary>
    /// A big sprite over several tiles of one kind.
    /// </summary>
    public class MacroTile
    {
        public MacroTile(Position center, MacroTileSize size, ITile tile, int spriteIndex)
        {
            Center = center;
            Size = size;
            Biome = tile.Biome;
            TileType = tile.Type;
            Style = tile.Style;
            SpriteIndex = spriteIndex;
        }

        public Position Center { get; }

        public MacroTileSize Size { get; }

        public Biome Biome { get; }

        public TileType TileType { get; }

        public TileStyle Style { get; }

        /// <summary>
        /// Which of the sprites of its size and kind it shows.
        /// </summary>
        public int SpriteIndex { get; }
    }
}
