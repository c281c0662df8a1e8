/*
 * Icon for a resource cluster. It may show once any tile is seen or explored and sits at the
 * center of the cluster's tiles. Its sprite is the resource icon for the first tile's biome, type
 * and style. Visibility is checked again whenever a tile's exploration status changes.
 */
using System;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Models.ResourceClusters;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Game.Util;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.WorldIcons.Implementations
{
    public class ResourceClusterWorldIcon : WorldIconEntity<ResourceCluster>
    {
        [Inject]
        private Graphics _graphics;

        protected override bool MeetsVisibilityRequirements =>
            Entity.HasTileOfExplorationStatus(TileExplorationStatus.Seen)
            || Entity.HasTileOfExplorationStatus(TileExplorationStatus.Explored);

        protected override Vector3 GetIconPosition()
        {
            return Entity.Tiles.Select(tile => tile.Position.ToVector3()).Center();
        }

        protected override Sprite GetSprite()
        {
            // Only the first tile decides the sprite; a cluster with no tiles throws here, during
            // the base class's Start.
            var tile = Entity.Tiles.FirstOrDefault();

            if (tile == null)
            {
                throw new Exception("Resource cluster has no tiles");
            }

            return _graphics.Biomes.GetFor(tile.Biome)
                .Tiles.GetFor(tile.Type)
                .GetFor(tile.Style)
                .ResourceIcon;
        }

        protected override string GetGameObjectName()
        {
            return $"{Entity.Type} Resource Cluster Icon ({Entity.QuadrantId})";
        }

        protected override void Initialize()
        {
            // Runs at the end of the base Start, after the sprite object is cached, so
            // UpdateIconActivity can use it.
            Entity.OnTileExplorationStatusChangedAsObservable().Subscribe(_ => UpdateIconActivity()).AddTo(this);
        }
    }
}
