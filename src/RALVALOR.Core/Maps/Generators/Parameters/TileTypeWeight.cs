using System;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;

namespace RALVALOR.Core.Maps.Generators.Parameters
{
    /// <summary>
    /// How often a tile type comes up on a generated map, against the other types, and in how many styles.
    /// </summary>
    [Serializable]
    public class TileTypeWeight
    {
        [SerializeField] private TileType type;
        [SerializeField] private float weight;
        [SerializeField] private int styles = 1;

        public TileType Type => type;

        public float Weight => weight;

        public int Styles => styles;
    }
}
