/*
 * Places at most one decorative sprite on a tile. It does so only when the tile has exactly the
 * required number of neighbours of the associated type and at least one of them is in a position
 * the subclass accepts. The sprite then follows the tile's water level, both in sprite choice and
 * in a smooth vertical offset. It is removed when a building is placed if the subclass asks for
 * it. When the conditions fail, the fields stay null and the water handler does nothing.
 */
using System.Linq;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Water;
using RALVALOR.Core.Util;
using RALVALOR.Game.Entities.Visibility;
using RALVALOR.Game.GraphicsConfiguration;
using RALVALOR.Game.Unity;
using RALVALOR.Game.Util;
using UnityEngine;

namespace RALVALOR.Game.Entities.Tiles
{
    public abstract class SingleDecorationResourceEntity : ResourceEntity
    {
        private GameObject _resourceGameObject;
        private SpriteRenderer _resourceSpriteRenderer;
        
        protected abstract int NeededNeighbourTileCount { get; }
        protected abstract string ResourceName { get; }
        protected abstract TileType AssociatedTileType { get; }
        protected abstract Vector3 Offset { get; }
        protected abstract SingleResourceGraphics SingleResourceGraphics { get; }
        protected abstract bool DestroyOnBuildingPlacedOnTile { get; }
        private Sprite CurrentSprite => SingleResourceGraphics.GetSpriteForWaterLevel(Tile.TileWater.WaterLevel);
        protected abstract bool NeighbourTileInCorrectPosition(ITile neighbour, ITile tile);

        protected override void InstantiateResources()
        {
            var tiles = Tile.NeighbouringTilesExclusive.Where(t => t.Type == AssociatedTileType).ToList();
            // The count must match exactly. For example, if NeededNeighbourTileCount is 2 and
            // three neighbours match, no decoration is created.
            if (tiles.Count != NeededNeighbourTileCount)
            {
                return;
            }

            var tileInCorrectPosition = tiles.Any(neighbour => NeighbourTileInCorrectPosition(neighbour, Tile));
            if (!tileInCorrectPosition)
            {
                return;
            }
            
            _resourceGameObject = new GameObject(ResourceName)
            {
                isStatic = true
            };
            _resourceSpriteRenderer = _resourceGameObject.AddSpriteRendererComponent();
            _resourceSpriteRenderer.sprite = CurrentSprite;
            _resourceSpriteRenderer.sortingLayerID = SortingLayerId.Default.ToId();
            
            _resourceGameObject.transform.SetParent(transform);
            _resourceGameObject.transform.localPosition = Offset;
            _resourceGameObject.transform.localScale = PositionConstants.PerspectiveEnlargement;
            
            // Adds a shadow-only cylinder child, scaled to 0.8 by 0.3 by 0.8 and raised 0.4 above
            // the decoration's origin.
            _resourceGameObject.AddShadowsOnlyShape(PrimitiveType.Cylinder, "shadow", new Vector3(.8f, .3f, .8f), new Vector3(0f, .4f, 0f));

            this.AddExplorableResource(_resourceGameObject);
            SetGameObjectActivity(_resourceGameObject);
        }

        protected override void OnWaterLevelChanged(WaterLevel waterLevel)
        {
            // The renderer is null when InstantiateResources found the neighbour conditions unmet.
            if (_resourceSpriteRenderer == null)
            {
                return;
            }
            
            _resourceSpriteRenderer.sprite = CurrentSprite;
            
            var yOffset = -waterLevel.GetHeightOffset();
            // Like the adapt mode for growing resources, this sinks the decoration by the level's
            // height offset over 0.5 seconds.
            _resourceGameObject.transform.SmoothAdjustYOffset(yOffset, 0.5f, 0f);
        }

        protected override void OnBuildingPlacedOnTile()
        {
            if (!DestroyOnBuildingPlacedOnTile)
            {
                return;
            }

            // The object is taken off the explorable list before destruction so that later
            // visibility updates no longer reach it.
            this.RemoveExplorableResource(_resourceGameObject);
            Destroy(_resourceGameObject);
        }
    }
}
