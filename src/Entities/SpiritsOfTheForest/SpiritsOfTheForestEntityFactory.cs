/*
 * Creates one forest-spirit particle entity for a quadrant. Create instantiates the prefab through
 * the Zenject container under the injected parent, which injects the entity's sunlight service,
 * names it after the quadrant, and hands it every forest tile whose quadrant id matches.
 */
using System.Linq;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.SpiritsOfTheForest
{
    public class SpiritsOfTheForestEntityFactory : IFactory<QuadrantId, SpiritsOfTheForestEntity>
    {
        private readonly DiContainer _container;

        private readonly Transform _parent;
        private readonly GameObject _prefab;

        private readonly ITileService _tileService;
        
        [Inject]
        public SpiritsOfTheForestEntityFactory(DiContainer container, Transform parent, GameObject prefab, ITileService tileService)
        {
            _container = container;

            _parent = parent;
            _prefab = prefab;

            _tileService = tileService;
        }

        public SpiritsOfTheForestEntity Create(QuadrantId quadrantId)
        {
            // The prefab is expected to carry a SpiritsOfTheForestEntity on its root object.
            var gameObject = _container.InstantiatePrefab(_prefab, _parent);
            gameObject.name = $"SpiritsOfTheForest VFX ({quadrantId})";

            var entity = gameObject.GetComponent<SpiritsOfTheForestEntity>();

            // The filter is lazy, but Initialize copies it into a set, so the tiles are chosen
            // now, when the entity is created.
            var forestTiles = _tileService.GetTilesOfType<ForestTile>()
                .Where(tile => tile.QuadrantId == quadrantId);
            entity.Initialize(forestTiles);
            
            return entity;
        }
    }
}
