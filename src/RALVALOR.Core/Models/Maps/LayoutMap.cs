using System.Collections.Generic;
using RALVALOR.Core.Maps;

namespace RALVALOR.Core.Models.Maps
{
    /// <summary>
    /// A map laid out by hand.
    /// </summary>
    public abstract class LayoutMap : IMap
    {
        protected LayoutMap(MapLayout layout)
        {
            Tiles = layout.Tiles;
        }

        public IReadOnlyList<MapTile> Tiles { get; }
    }
}
