using System;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;

namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// One tile of a map as it is laid out: where it lies, what it is and which quadrant it belongs to.
    /// </summary>
    [Serializable]
    public class MapTile
    {
        [SerializeField] private int q;
        [SerializeField] private int r;
        [SerializeField] private TileType type;
        [SerializeField] private QuadrantId quadrant;
        [SerializeField] private Biome biome;
        [SerializeField] private TileStyle style;

        public MapTile(Position position, TileType type, QuadrantId quadrant, Biome biome, TileStyle style)
        {
            q = position.Q;
            r = position.R;
            this.type = type;
            this.quadrant = quadrant;
            this.biome = biome;
            this.style = style;
        }

        public Position Position => new(q, r);

        public TileType Type => type;

        public QuadrantId QuadrantId => quadrant;

        public Biome Biome => biome;

        public TileStyle Style => style;
    }
}
