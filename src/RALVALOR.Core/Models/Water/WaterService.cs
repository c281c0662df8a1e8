/*
 * Raises or lowers the water level of map tiles, and groups the tiles holding any water into
 * connected clusters. Each raise or lower first emits its change mode, then recomputes the
 * clusters and emits a cluster change. Clusters are also recomputed once the tile service reports
 * that all tiles are placed; until then WaterClusters is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Tiles;
using UniRx;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core.Models.Water
{
    public class WaterService : IWaterService
    {
        private readonly Subject<WaterLevelChangeMode> _waterLevelChanged = new();
        private readonly Subject<Unit> _waterClusterChanged = new();
        private readonly ITileService _tileService;

        public WaterService(ITileService tileService)
        {
            _tileService = tileService;
            tileService.OnAllTilesPlacedAObservable().Subscribe(_ => UpdateClusters());
        }

        public IReadOnlyList<TileCluster> WaterClusters { get; private set; } = Array.Empty<TileCluster>();

        public IObservable<WaterLevelChangeMode> OnWaterLevelChangedAsObservable()
        {
            return _waterLevelChanged;
        }

        public IObservable<Unit> OnWaterClusterChangedAsObservable()
        {
            return _waterClusterChanged;
        }

        public void RaiseWaterLevels(float chance, WaterLevel highest = WaterLevel.High)
        {
            foreach (AbstractTile tile in _tileService.Tiles.Cast<AbstractTile>())
            {
                // Each tile below the cap rolls on its own, so a chance of 0.3 raises about three
                // tiles in ten by one level; tiles at the cap stay as they are.
                if (tile.TileWater.WaterLevel < highest && Random.Range(0f, 1f) < chance)
                {
                    // Adding 1 moves one enum step, e.g. Low to Medium; the cap test keeps the
                    // result at or below highest.
                    tile.Water.Change(tile.TileWater.WaterLevel + 1);
                }
            }

            Changed(WaterLevelChangeMode.Raised);
        }

        public void LowerWaterLevels(WaterLevel lowest = WaterLevel.None)
        {
            // Every tile above the floor drops exactly one level, with no chance involved; the
            // events fire even when no tile changed.
            foreach (AbstractTile tile in _tileService.Tiles.Cast<AbstractTile>().Where(tile => tile.TileWater.WaterLevel > lowest))
            {
                tile.Water.Change(tile.TileWater.WaterLevel - 1);
            }

            Changed(WaterLevelChangeMode.Lowered);
        }

        private void Changed(WaterLevelChangeMode mode)
        {
            _waterLevelChanged.OnNext(mode);
            UpdateClusters();
        }

        private void UpdateClusters()
        {
            WaterClusters = FindClusters();
            _waterClusterChanged.OnNext(Unit.Default);
        }

        private List<TileCluster> FindClusters()
        {
            var clusters = new List<TileCluster>();
            var clustered = new HashSet<ITile>();
            // Breadth-first flood fill from each wet tile not yet in a cluster. The Where runs
            // lazily during the loop, so tiles marked by earlier fills are skipped as starts.
            foreach (ITile start in _tileService.Tiles.Where(tile => tile.TileWater.WaterLevel > WaterLevel.None && !clustered.Contains(tile)))
            {
                var positions = new List<Position>();
                var open = new Queue<ITile>(new[] { start });
                // Tiles are marked when queued, not when dequeued, so none enters the queue twice.
                clustered.Add(start);
                while (open.Count > 0)
                {
                    ITile tile = open.Dequeue();
                    positions.Add(tile.Position);
                    // HashSet.Add returns false for tiles already marked, so this filter both
                    // tests and marks each wet neighbour.
                    foreach (ITile neighbour in tile.NeighbouringTilesExclusive.Where(neighbour =>
                                 neighbour.TileWater.WaterLevel > WaterLevel.None && clustered.Add(neighbour)))
                    {
                        open.Enqueue(neighbour);
                    }
                }

                // Example: wet tiles A and B side by side and C apart from them give two clusters,
                // [A, B] and [C].
                clusters.Add(new TileCluster(positions));
            }

            return clusters;
        }
    }
}
