/*
 * Creates pillar entities. It instantiates the prefab through the DI container under the
 * configured parent and names it after the pillar's shape and position. It then moves it to the
 * pillar position and calls Initialize to add the shape visual.
 */
using RALVALOR.Core.Models.Monument.Pillars;
using RALVALOR.Core.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Monument.Pillars {
    public class MonumentPillarEntityFactory : IFactory<MonumentPillar, MonumentPillarEntity> {
        private readonly GameObject _prefab;
        private readonly DiContainer _container;
        private readonly Transform _parent;

        [Inject]
        public MonumentPillarEntityFactory(GameObject prefab, DiContainer container, Transform parent) {
            _prefab = prefab;
            _container = container;
            _parent = parent;
        }

        public MonumentPillarEntity Create(MonumentPillar pillar) {
            GameObject entityGameObject = _container.InstantiatePrefab(_prefab, _parent);
            entityGameObject.name = $"Pillar {pillar.Shape} ({pillar.Position})";
            // The position is set before Initialize so the child visual spawns at the pillar, and
            // Start's Z shift is added on top later.
            entityGameObject.transform.position = pillar.Position.ToVector3();
            MonumentPillarEntity entity = entityGameObject.GetComponent<MonumentPillarEntity>();
            entity.Initialize(pillar);

            return entity;
        }
    }
}
