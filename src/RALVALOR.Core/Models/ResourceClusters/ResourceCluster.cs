/*
 * Describes one group of touching tiles that share a kind, a resource and a quadrant, and answers
 * exploration questions about them. Status checks run over the tiles each time. The change stream
 * merges every tile's exploration-status stream into plain Unit signals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using UniRx;

namespace RALVALOR.Core.Models.ResourceClusters
{
    /// <summary>
    /// Touching tiles of one quadrant and one kind that hold a resource.
    /// </summary>
    public class ResourceCluster
    {
        public ResourceCluster(TileType type, ResourceType resource, QuadrantId quadrantId, IReadOnlyList<ITile> tiles)
        {
            Type = type;
            Resource = resource;
            QuadrantId = quadrantId;
            Tiles = tiles;
        }

        public TileType Type { get; }

        public ResourceType Resource { get; }

        public QuadrantId QuadrantId { get; }

        public IReadOnlyList<ITile> Tiles { get; }

        public bool HasTileOfExplorationStatus(TileExplorationStatus status)
        {
            // True as soon as one tile has the status; an empty tile list gives false.
            return Tiles.Any(tile => tile.Exploration.Status == status);
        }

        public IObservable<Unit> OnTileExplorationStatusChangedAsObservable()
        {
            // AsUnitObservable drops which tile changed, so callers query the cluster again after
            // each signal.
            return Tiles.Select(tile => tile.Exploration.OnStatusChangedAsObservable()).Merge().AsUnitObservable();
        }
    }
}
