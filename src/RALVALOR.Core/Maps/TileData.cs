using System;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Water;

namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// A tile in the save game: what the player knows of it, its water, how much grows on it, and whether it is punched.
    /// </summary>
    [Serializable]
    public class TileData
    {
        public int q;
        public int r;
        public TileExplorationStatus exploration;
        public WaterLevel water;
        public int resources;
        public bool hole;
    }
}
