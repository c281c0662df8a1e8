/*
 * Builds the cloud entity for a monument. It instantiates the prefab under the configured parent
 * through the DI container so its components get injected, names it, and passes the monument to
 * Initialize, which also positions it.
 */
using RALVALOR.Core.Models.Monument;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Monument.Cloud {
    public class MonumentCloudEntityFactory : IFactory<IMonument, MonumentCloudEntity> {
        private readonly GameObject _prefab;
        private readonly DiContainer _container;
        private readonly Transform _parent;

        public MonumentCloudEntityFactory(GameObject prefab, DiContainer container, Transform parent) {
            _prefab = prefab;
            _container = container;
            _parent = parent;
        }
        
        public MonumentCloudEntity Create(IMonument monument) {
            GameObject entityGameObject = _container.InstantiatePrefab(_prefab, _parent);
            entityGameObject.name = "Cloud";
            MonumentCloudEntity entity = entityGameObject.GetComponent<MonumentCloudEntity>();
            entity.Initialize(monument);
            
            return entity;
        }
    }
}
