using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Factories
{
    /// <summary>
    /// This class is a factory for <see cref="CaravanEntity"/> instances.
    /// </summary>
    public class CaravanEntityFactory : IFactory<ICaravan, CaravanEntity>
    {
        private readonly DiContainer _container;
        private readonly Transform _caravanHolder;
        private readonly IFactory<CaravanType, GameObject> _caravanPrefabFactory;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="container">The Zenject <see cref="DiContainer"/> used for the instantiation.</param>
        /// <param name="caravanPrefabFactory">Factory for creating <see cref="GameObject"/>-prefabs for <see cref="CaravanType"/> instances.</param>
        /// <param name="caravanHolder">The parent transform of type <see cref="Transform"/> of the caravan.</param>
        [Inject]
        public CaravanEntityFactory(
            DiContainer container,
            IFactory<CaravanType, GameObject> caravanPrefabFactory,
            Transform caravanHolder
        )
        {
            _container = container;
            _caravanPrefabFactory = caravanPrefabFactory;
            _caravanHolder = caravanHolder;
        }

        /// <summary>
        /// Creates an instance of <see cref="CaravanEntity"/>.
        /// </summary>
        /// <param name="caravan">The corresponding caravan of type <see cref="ICaravan"/>.</param>
        /// <returns>Returns an instance of <see cref="CaravanEntity"/>.</returns>
        public CaravanEntity Create(ICaravan caravan)
        {
            // The prefab is chosen by caravan type. It spawns at the caravan's current position
            // with no rotation, under the caravan holder.
            var gameObject = _container.InstantiatePrefab(
                prefab: _caravanPrefabFactory.Create(caravan.Type),
                position: caravan.CurrentPosition.ToVector3(),
                rotation: Quaternion.identity,
                parentTransform: _caravanHolder
            );

            // The name combines type and Id. For example, a caravan with Id 7 is named
            // "<Type>-caravan-7".
            gameObject.name = $"{caravan.Type.ToString()}-caravan-{caravan.Id}";

            // The prefab returned for every caravan type must carry a CaravanEntity, or the
            // assignment fails on null.
            var entity = gameObject.GetComponent<CaravanEntity>();
            entity.Caravan = caravan;

            return entity;
        }
    }
}
