/*
 * Spawns a shadow tentacle effect from one injected prefab at the world origin under the effects
 * parent, and returns its ShadowTentacleEntity component.
 */
namespace RALVALOR.Game.Entities.Factories {
    using UnityEngine;
    using Zenject;

    public class ShadowTentacleEntityFactory : IFactory<ShadowTentacleEntity> {
        private readonly DiContainer _container;
        private readonly GameObject _shadowTentaclePrefab;
        private readonly Transform _fxParent;

        [Inject]
        public ShadowTentacleEntityFactory( 
            DiContainer container,
            GameObject shadowTentaclePrefab,
            Transform fxParent) {
            _container = container;
            _shadowTentaclePrefab = shadowTentaclePrefab;
            _fxParent = fxParent;
        }

        public ShadowTentacleEntity Create() {
            // Each call makes a new instance at Vector3.zero with identity rotation; placing it is
            // left to the caller.
            GameObject gameObject = _container.InstantiatePrefab(
                _shadowTentaclePrefab, Vector3.zero, Quaternion.identity, _fxParent);
            gameObject.name = "ShadowTentacle";
            // Returns null if the prefab lacks a ShadowTentacleEntity component.
            return gameObject.GetComponent<ShadowTentacleEntity>();
        }
    }
}
