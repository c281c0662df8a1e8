/*
 * Creates district entities. It instantiates the prefab through the DI container under the
 * configured parent and names the object after the district type, for example "Stone district". It
 * then calls Initialize, which positions the object at the district center and builds its
 * constructs.
 */
using RALVALOR.Core.Models.Monument.Districts;
using RALVALOR.Core.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Monument.Districts {
    public class MonumentDistrictEntityFactory : IFactory<IMonumentDistrict, MonumentDistrictEntity> {
        private readonly GameObject _prefab;
        private readonly DiContainer _container;
        private readonly Transform _parent;

        [Inject]
        public MonumentDistrictEntityFactory(GameObject prefab, DiContainer container, Transform parent) {
            _prefab = prefab;
            _container = container;
            _parent = parent;
        }
        
        public MonumentDistrictEntity Create(IMonumentDistrict district) {
            // Instantiating through the container lets Zenject inject the prefab's components
            // before Initialize runs.
            GameObject entityGameObject = _container.InstantiatePrefab(_prefab, _parent);
            entityGameObject.name = $"{district.DistrictType} district";
            MonumentDistrictEntity entity = entityGameObject.GetComponent<MonumentDistrictEntity>();
            entity.Initialize(district);
            
            return entity;
        }
    }
}
