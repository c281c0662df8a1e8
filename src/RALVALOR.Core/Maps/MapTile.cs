using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;

namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// One tile of a map as it is laid out: where it lies, what it is and which quadrant it belongs to.
    /// </summary>
    public class MapTile
    {
        public MapTile(Position position, TileType type, QuadrantId quadrantId, Biome biome, TileStyle style)
        {
            Position = position;
            Type = type;
            QuadrantId = quadrantId;
            Biome = biome;
            Style = style;
        }

        public Position Position { get; }

        public TileType Type { get; }

        public QuadrantId QuadrantId { get; }

        public Biome Biome { get; }

        public TileStyle Style { get; }
    }
}
