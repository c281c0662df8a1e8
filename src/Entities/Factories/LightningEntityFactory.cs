/*
 * Spawns a lightning effect from one injected prefab at a model position, under the effects
 * parent. It returns the prefab's LightningEntity component.
 */
namespace RALVALOR.Game.Entities.Factories {
    using Core.Util;
    using UnityEngine;
    using Zenject;
    using Position = Core.Position;

    public class LightningEntityFactory : IFactory<Position, LightningEntity> {
        private readonly DiContainer _container;
        private readonly GameObject _lightningPrefab;
        private readonly Transform _fxParent;

        [Inject]
        public LightningEntityFactory(
            DiContainer container,
            GameObject lightningPrefab,
            Transform fxParent) {
            _container = container;
            _lightningPrefab = lightningPrefab;
            _fxParent = fxParent;
        }

        public LightningEntity Create(Position position) {
            // The model position is converted to a Vector3, and the rotation is always identity.
            GameObject gameObject = _container.InstantiatePrefab(_lightningPrefab, position.ToVector3(),
                Quaternion.identity, _fxParent);
            gameObject.name = "Lightning";
            // Returns null if the prefab has no LightningEntity component.
            return gameObject.GetComponent<LightningEntity>();
        }
    }
}
