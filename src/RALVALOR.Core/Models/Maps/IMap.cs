using System.Collections.Generic;
using RALVALOR.Core.Maps;

namespace RALVALOR.Core.Models.Maps
{
    /// <summary>
    /// The map a run is played on: its tiles with their type, position, quadrant, biome and style. The tribe starts
    /// at the center of the home quadrant.
    /// </summary>
    public interface IMap
    {
        IReadOnlyList<MapTile> Tiles { get; }
    }
}
