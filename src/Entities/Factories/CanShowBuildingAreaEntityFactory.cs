/*
 * Two small factories build area-display entities through the Zenject container. Each passes the
 * model and a parent transform as extra constructor arguments, then calls Initialize before
 * returning the entity.
 */
using RALVALOR.Core.Models.Area;
using RALVALOR.Core.Models.Buildings;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Factories
{
    /// <summary>
    /// This class is a factory for <see cref="ICanShowBuildingArea"/> instances.
    /// </summary>
    public class CanShowBuildingAreaEntityFactory : IFactory<ICanShowBuildingArea, Transform, CanShowBuildingAreaEntity>
    {
        /// <summary>
        /// The container is the only state here, so each Create call builds a new, independent
        /// entity.
        /// </summary>
        private readonly DiContainer _container;

        [Inject]
        public CanShowBuildingAreaEntityFactory(DiContainer container)
        {
            _container = container;
        }

        public CanShowBuildingAreaEntity Create(ICanShowBuildingArea canShowBuildingArea, Transform parentTransform)
        {
            // Zenject matches the extra arguments to constructor parameters by type and resolves
            // any remaining parameters from the container.
            var entity = _container.Instantiate<CanShowBuildingAreaEntity>(
                new object[] { canShowBuildingArea, parentTransform }
            );

            // Initialize runs before the entity is returned, so callers receive it ready to use.
            entity.Initialize();

            return entity;
        }
    }

    /// <summary>
    /// This class is a factory for <see cref="ICanShowIfBuildingCanBePlaced"/> instances.
    /// </summary>
    public class CanShowIfBuildingCanBePlacedEntityFactory : IFactory<ICanShowIfBuildingCanBePlaced, Transform, CanShowIfBuildingCanBePlacedEntity>
    {
        private readonly DiContainer _container;

        [Inject]
        public CanShowIfBuildingCanBePlacedEntityFactory(DiContainer container)
        {
            _container = container;
        }

        public CanShowIfBuildingCanBePlacedEntity Create(ICanShowIfBuildingCanBePlaced canShowIfBuildingCanBePlaced, Transform parentTransform)
        {
            // As in the factory above, the model and parent go in as typed extra arguments, and
            // Initialize follows before returning.
            var entity = _container.Instantiate<CanShowIfBuildingCanBePlacedEntity>(
                new object[] { canShowIfBuildingCanBePlaced, parentTransform }
            );

            entity.Initialize();

            return entity;
        }
    }
}
