/*
 * Declares the macro tile shapes from the largest to the smallest; MacroTileService tries them in
 * the order Enums.GetValues gives. Each shape maps to the positions it covers and to a debug
 * color.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Models.MacroTiles
{
    /// <summary>
    /// The shapes of the big sprites that cover several tiles of one kind, from the biggest to the smallest.
    /// </summary>
    public enum MacroTileSize
    {
        Enormous,
        Huge,
        Large,
        LargeRoad,
        MediumTriangle,
        Medium,
        Small
    }

    public static class MacroTileSizeExtensions
    {
        /// <summary>
        /// The tiles a macro tile of this size covers around its center.
        /// </summary>
        public static IEnumerable<Position> GetPositions(this MacroTileSize size, Position center)
        {
            // Enormous, Huge and Large are hexagons of radius 3, 2 and 1. LargeRoad is three tiles
            // in a left-right row, MediumTriangle is three mutually adjacent tiles, and Medium is
            // two tiles side by side. An undefined value throws ArgumentOutOfRangeException.
            return size switch
            {
                MacroTileSize.Enormous => center.Hexagon(3),
                MacroTileSize.Huge => center.Hexagon(2),
                MacroTileSize.Large => center.Hexagon(1),
                MacroTileSize.LargeRoad => new[] { center.Left, center, center.Right },
                MacroTileSize.MediumTriangle => new[] { center, center.Right, center.UpRight },
                MacroTileSize.Medium => new[] { center, center.Right },
                MacroTileSize.Small => new[] { center },
                _ => throw new ArgumentOutOfRangeException(nameof(size), size, null)
            };
        }

        public static Color GetDebugMeshColor(this MacroTileSize size)
        {
            // Gives one color per size for debug meshes: Huge is magenta, Large blue and LargeRoad
            // cyan.
            return size switch
            {
                MacroTileSize.Enormous => Color.red,
                MacroTileSize.Huge => new Color(1f, 0f, 1f, 1f),
                MacroTileSize.Large => new Color(0f, 0f, 1f, 1f),
                MacroTileSize.LargeRoad => new Color(0f, 1f, 1f, 1f),
                MacroTileSize.MediumTriangle => Color.green,
                MacroTileSize.Medium => Color.yellow,
                MacroTileSize.Small => Color.white,
                _ => throw new ArgumentOutOfRangeException(nameof(size), size, null)
            };
        }
    }
}
