/*
 * Spawns a shadow fog effect from one injected prefab at the world origin under the effects
 * parent, and returns its ShadowFogEntity component.
 */
namespace RALVALOR.Game.Entities.Factories {
    using UnityEngine;
    using Zenject;

    public class ShadowFogEntityFactory : IFactory<ShadowFogEntity> {
        private readonly DiContainer _container;
        private readonly GameObject _shadowFogPrefab;
        private readonly Transform _fxParent;

        [Inject]
        public ShadowFogEntityFactory( 
            DiContainer container,
            GameObject shadowFogPrefab,
            Transform fxParent) {
            _container = container;
            _shadowFogPrefab = shadowFogPrefab;
            _fxParent = fxParent;
        }

        public ShadowFogEntity Create() {
            // There are no position arguments: every fog instance starts at Vector3.zero with no
            // rotation.
            GameObject gameObject = _container.InstantiatePrefab(_shadowFogPrefab, Vector3.zero, 
                Quaternion.identity, _fxParent);
            gameObject.name = "ShadowFog";
            // Returns null if the prefab lacks a ShadowFogEntity component.
            return gameObject.GetComponent<ShadowFogEntity>();
        }
    }
}
