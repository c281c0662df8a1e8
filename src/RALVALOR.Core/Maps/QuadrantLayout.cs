using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;

namespace RALVALOR.Core.Maps
{
    /// <summary>
    /// A hexagonal quadrant laid out around its center: its rows from the top one, each from the left, with one letter
    /// a tile (P plain, F forest, R rock, C copper ore, M mushroom swamp, Y poppy field, T toad pond, U ruins);
    /// a lowercase letter is the second style.
    /// </summary>
    [Serializable]
    public class QuadrantLayout
    {
        private const string TileLetters = " PFRCMYTU";

        [SerializeField] private QuadrantId quadrant;
        [SerializeField] private int q;
        [SerializeField] private int r;
        [SerializeField] private List<string> rows = new();

        public IEnumerable<MapTile> Tiles => new Position(q, r).Hexagon(rows.Count / 2).Zip(string.Concat(rows), (position, letter) =>
            new MapTile(position, (TileType)TileLetters.IndexOf(char.ToUpperInvariant(letter)), quadrant, Biome.Fertile,
                char.IsLower(letter) ? TileStyle.Style2 : TileStyle.Style1));
    }
}
