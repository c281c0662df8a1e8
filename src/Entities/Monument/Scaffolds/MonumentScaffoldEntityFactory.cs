/*
 * Creates scaffold entities. It instantiates the prefab through the DI container under the
 * configured parent and names it after the scaffold's variation and center cell. It then moves it
 * to that center and calls Initialize to spawn the matching visual.
 */
using RALVALOR.Core.Models.Monument.Scaffolds;
using RALVALOR.Core.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Monument.Scaffolds {
    public class MonumentScaffoldEntityFactory : IFactory<MonumentScaffold, MonumentScaffoldEntity> {
        private readonly GameObject _prefab;
        private readonly DiContainer _container;
        private readonly Transform _parent;

        [Inject]
        public MonumentScaffoldEntityFactory(GameObject prefab, DiContainer container, Transform parent) {
            _prefab = prefab;
            _container = container;
            _parent = parent;
        }

        public MonumentScaffoldEntity Create(MonumentScaffold scaffold) {
            GameObject entityGameObject = _container.InstantiatePrefab(_prefab, _parent);
            entityGameObject.name = $"Scaffold {scaffold.Variation} ({scaffold.Center})";
            // Setting the position before Initialize means the child visual is created already at
            // the scaffold center.
            entityGameObject.transform.position = scaffold.Center.ToVector3();
            MonumentScaffoldEntity entity = entityGameObject.GetComponent<MonumentScaffoldEntity>();
            entity.Initialize(scaffold);

            return entity;
        }
    }
}
