/*
 * Finds the map's resource clusters once all tiles are placed. Each tile whose kind has a resource
 * in the balancing, and which is not yet in a cluster, starts a breadth-first flood over
 * neighbours of the same kind and quadrant. A set of clustered tiles shared across floods puts
 * every tile in at most one cluster. A flag then tells subscribers that the clusters exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using UniRx;

namespace RALVALOR.Core.Models.ResourceClusters
{
    public class ResourceClusterService : IResourceClusterService
    {
        private readonly List<ResourceCluster> _clusters = new();
        /// <summary>
        /// ReactiveProperty replays its value, so a subscriber that arrives after creation still
        /// gets the signal at once; before creation, Where holds the false value back.
        /// </summary>
        private readonly ReactiveProperty<bool> _created = new(false);
        private readonly ITileService _tileService;
        private readonly QuadrantsBalancing _balancing;

        public ResourceClusterService(ITileService tileService, QuadrantsBalancing balancing)
        {
            _tileService = tileService;
            _balancing = balancing;
            tileService.OnAllTilesPlacedAObservable().Subscribe(_ => Create());
        }

        public IReadOnlyList<ResourceCluster> Clusters => _clusters;

        public IObservable<Unit> OnResourceClustersCreatedAsObservable()
        {
            return _created.Where(created => created).AsUnitObservable();
        }

        private void Create()
        {
            var clustered = new HashSet<ITile>();
            foreach (ITile tile in _tileService.Tiles)
            {
                // Looked up for each tile; the first balancing entry for the tile's kind decides
                // the resource.
                TileTypeResource resource = _balancing.DiscoverableResources.FirstOrDefault(entry => entry.TileType == tile.Type);
                // Tiles already swept into an earlier cluster are skipped, so no cluster is found
                // twice.
                if (resource == null || clustered.Contains(tile))
                {
                    continue;
                }

                List<ITile> tiles = Flood(tile, clustered);
                _clusters.Add(new ResourceCluster(tile.Type, resource.ResourceType, tile.QuadrantId, tiles));
            }

            // Set only after every cluster is added, so subscribers see the complete list.
            _created.Value = true;
        }

        /// <summary>
        /// The tile and all tiles of its kind and quadrant that touch it or each other.
        /// </summary>
        private static List<ITile> Flood(ITile start, HashSet<ITile> clustered)
        {
            var tiles = new List<ITile>();
            var open = new Queue<ITile>(new[] { start });
            // Tiles are marked when queued rather than when taken out, so none enters the queue
            // twice; HashSet.Add returns false for a tile that is already taken.
            clustered.Add(start);
            while (open.Count > 0)
            {
                ITile tile = open.Dequeue();
                tiles.Add(tile);
                // Neighbours in another quadrant are kept out, so a patch that crosses a border
                // forms one cluster per quadrant: five touching tiles of one kind, three in West
                // and two in North, give two clusters.
                foreach (ITile neighbour in tile.NeighbouringTilesExclusive.Where(neighbour =>
                             neighbour.Type == start.Type && neighbour.QuadrantId == start.QuadrantId && clustered.Add(neighbour)))
                {
                    open.Enqueue(neighbour);
                }
            }

            return tiles;
        }
    }
}
