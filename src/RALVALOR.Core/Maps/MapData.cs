using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Weather;

namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// The map's part of the save game: its tiles and quadrants, the weather and the order to stay out of water.
    /// </summary>
    [Serializable]
    public class MapData
    {
        public List<TileData> tiles = new();
        public List<QuadrantData> quadrants = new();
        public WeatherType weather;
        public float weatherIntensity;
        public bool stayOutOfWater;
    }
}
