/*
 * Places decorations once the tile service reports that all tiles are placed. Each tile rolls once
 * against the chance set for its biome, type and style, and a hit stores one decoration under its
 * position. Lookups before that find nothing.
 */
using System.Collections.Generic;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util.Randomness;
using UniRx;

namespace RALVALOR.Core.Models.TileDecorations
{
    /// <summary>
    /// Decorates the tiles once they are placed: by the graphics of its kind, a share of the tiles gets one of the
    /// decorations of that kind.
    /// </summary>
    public class DecorationService : IDecorationService
    {
        /// <summary>
        /// Keyed by tile position, so a tile holds at most one decoration.
        /// </summary>
        private readonly Dictionary<Position, IDecoration> _decorations = new();
        private readonly ITileService _tileService;
        private readonly ITileDecorationGraphics _graphics;

        public DecorationService(ITileService tileService, ITileDecorationGraphics graphics)
        {
            _tileService = tileService;
            _graphics = graphics;
            tileService.OnAllTilesPlacedAObservable().Subscribe(_ => Decorate());
        }

        public bool TryGetDecoration(Position position, out IDecoration decoration)
        {
            return _decorations.TryGetValue(position, out decoration);
        }

        private void Decorate()
        {
            foreach (ITile tile in _tileService.Tiles)
            {
                TileTypeDecorationGraphicsSettings settings = _graphics.GetDecorationSettings(tile.Biome, tile.Type, tile.Style);
                // Kinds with no decoration types are skipped without rolling. Otherwise a roll
                // between 0 and 1 is compared with Chance: with a Chance of 0.25, roughly a
                // quarter of such tiles get one.
                if (settings.Types.Count > 0 && Random.Range(0f, 1f) < settings.Chance)
                {
                    // One of the kind's types is picked at random for this tile.
                    _decorations[tile.Position] = new Decoration(tile, settings.Types.TakeRandomOne());
                }
            }
        }
    }
}
