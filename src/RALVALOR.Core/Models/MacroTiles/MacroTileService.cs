/*
 * Once all tiles are placed, greedily covers the map with macro tiles and keeps a lookup from
 * position to macro tile. Sizes are tried in MacroTileSize order, with each tile as a candidate
 * center. A shape is taken only if all its positions exist, are still uncovered and match the
 * center tile's type, biome and style, and the graphics have sprites for it. Every covered
 * position maps to the same MacroTile.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util;
using UniRx;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core.Models.MacroTiles
{
    /// <summary>
    /// Covers the tiles with macro tiles once they are placed: the biggest first, wherever all tiles of the shape
    /// are free and of one kind that has sprites of that size.
    /// </summary>
    public class MacroTileService : IMacroTileService
    {
        private readonly Dictionary<Position, MacroTile> _macroTiles = new();
        private readonly ITileService _tileService;
        private readonly IMacroTileGraphics _graphics;

        public MacroTileService(ITileService tileService, IMacroTileGraphics graphics)
        {
            _tileService = tileService;
            _graphics = graphics;
            tileService.OnAllTilesPlacedAObservable().Subscribe(_ => Cover());
        }

        public bool TryGetMacroTile(Position position, out MacroTile macroTile)
        {
            return _macroTiles.TryGetValue(position, out macroTile);
        }

        public IEnumerable<Position> GetAllPositions(MacroTileSize size)
        {
            // Yields every covered position of that size, not just the centers.
            return _macroTiles.Where(pair => pair.Value.Size == size).Select(pair => pair.Key);
        }

        private void Cover()
        {
            foreach (MacroTileSize size in Enums.GetValues<MacroTileSize>())
            {
                foreach (ITile tile in _tileService.Tiles)
                {
                    // The shape is listed because it is walked twice: once for the check and once
                    // for filling the lookup.
                    List<Position> positions = size.GetPositions(tile.Position).ToList();
                    if (!positions.All(position => IsFreeAndAlike(position, tile)))
                    {
                        continue;
                    }

                    int sprites = _graphics.GetNumberOfMacroTileSprites(tile.Biome, tile.Type, tile.Style, size);
                    // Kinds without sprites of this size stay uncovered here and are left for
                    // smaller sizes.
                    if (sprites == 0)
                    {
                        continue;
                    }

                    var macroTile = new MacroTile(tile.Position, size, tile, Random.Range(0, sprites));
                    positions.ForEach(position => _macroTiles[position] = macroTile);
                }
            }
        }

        private bool IsFreeAndAlike(Position position, ITile tile)
        {
            // A position that is already covered, the center itself included, or that lies off the
            // map rejects the shape.
            if (_macroTiles.ContainsKey(position) || !_tileService.Exists(position))
            {
                return false;
            }

            ITile other = _tileService.Get(position);
            return other.Type == tile.Type && other.Biome == tile.Biome && other.Style == tile.Style;
        }
    }
}
