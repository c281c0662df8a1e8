using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Maps.Generators.Parameters
{
    /// <summary>
    /// What a generated map is made of: seven hexagonal quadrants of the given radius, the home in the middle, with
    /// tiles drawn by the weights of their types.
    /// </summary>
    [Serializable]
    public class MapGeneratorParameter
    {
        [SerializeField] private int quadrantRadius = 3;
        [SerializeField] private List<TileTypeWeight> tileTypes = new();

        public int QuadrantRadius => quadrantRadius;

        public IReadOnlyList<TileTypeWeight> TileTypes => tileTypes;
    }
}
