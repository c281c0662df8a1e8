/*
 * Creates a LightableEntity on a new GameObject, injected with a lightable, a hoverable and a
 * position, and attaches it at the origin of a given parent transform.
 */
namespace RALVALOR.Game.Entities.Factories {
    using Core.Models;
    using Core.Models.Light;
    using UnityEngine;
    using Zenject;
    using Position = Core.Position;

    public class LightableEntityFactory : IFactory<ILightable, IHoverable, Position, Transform, LightableEntity> {
        private readonly DiContainer _container;

        [Inject]
        public LightableEntityFactory(DiContainer container) {
            _container = container;
        }

        public LightableEntity Create(ILightable lightable, IHoverable hoverable, Position position,
            Transform parentTransform) {
            // The three objects are passed as explicit injection arguments; the parent transform
            // is not passed in.
            LightableEntity lightableEntity =
                _container.InstantiateComponentOnNewGameObject<LightableEntity>(
                    new object[] { lightable, hoverable, position });

            Transform lightableEntityTransform = lightableEntity.transform;
            lightableEntityTransform.SetParent(parentTransform);
            // Local zero after reparenting puts the entity exactly on the parent's origin.
            lightableEntityTransform.localPosition = Vector3.zero;

            return lightableEntity;
        }
    }
}
