using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// A map laid out tile by tile.
    /// </summary>
    [Serializable]
    public class MapLayout
    {
        [SerializeField] private List<MapTile> tiles = new();

        public IReadOnlyList<MapTile> Tiles => tiles;
    }
}
