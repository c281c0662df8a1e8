/*
 * Clears punched tiles from the tile-type meshes. For each mesh index table, every punched
 * position the table holds is set to fully transparent. Colors are applied once, after all tables
 * are walked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;
using Biome = RALVALOR.Core.Models.Tiles.Biome;

namespace RALVALOR.Game.Entities.Initializers
{
    public partial class TileTypeMeshesEntity
    {
        private void NewPunchHole(ISet<Position> punchedPositions)
        {
            foreach ((Type type, IDictionary<Tuple<QuadrantId, Biome, TileStyle>, IDictionary<Position, int>> meshIndexes) in _meshIndexes)
            {
                foreach ((Tuple<QuadrantId, Biome, TileStyle> key, IDictionary<Position, int> indexes) in meshIndexes)
                {
                    (QuadrantId quadrantId, Biome biome, TileStyle style) = key;

                    // Punched positions missing from this table are skipped, and a position held
                    // by several tables is cleared in each.
                    foreach (Position position in indexes.Keys.Where(punchedPositions.Contains).ToArray())
                    {
                        SetColor(type, quadrantId, biome, style, position, Color.clear);
                    }
                }
            }

            ApplyColors();
        }
    }
}
