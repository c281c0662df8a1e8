using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// A map laid out by hand, quadrant by quadrant.
    /// </summary>
    [Serializable]
    public class MapLayout
    {
        [SerializeField] private List<QuadrantLayout> quadrants = new();

        public IReadOnlyList<MapTile> Tiles => quadrants.SelectMany(quadrant => quadrant.Tiles).ToList();
    }
}
