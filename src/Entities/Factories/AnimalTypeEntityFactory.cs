using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Factories
{
    /// <summary>
    /// This class is a factory for <see cref="AnimalTypeEntity"/> instances.
    /// </summary>
    public class AnimalTypeEntityFactory : IFactory<IAnimal, GameObject, AnimalTypeEntity>
    {
        private readonly DiContainer _container;
        private readonly IDictionary<Type, GameObject> _prefabs;

        [Inject]
        public AnimalTypeEntityFactory(DiContainer container, IDictionary<Type, GameObject> prefabs)
        {
            _container = container;
            _prefabs = prefabs;
        }


        /// <summary>
        /// Creates an instance of <see cref="AnimalTypeEntity"/>.
        /// </summary>
        /// <param name="animal">The corresponding animal.</param>
        /// <param name="parent">The parent game object.</param>
        /// <returns>Returns an instance of <see cref="AnimalTypeEntity"/></returns>
        public AnimalTypeEntity Create(IAnimal animal, GameObject parent)
        {
            // The lookup uses the concrete runtime type. Every animal class therefore needs a
            // prefab entry, or the indexer throws KeyNotFoundException.
            var prefab = _prefabs[animal.GetType()];
            var gameObject = _container.InstantiatePrefab(
                prefab: prefab,
                parentTransform: parent.transform
            );
            // The scale is set after instantiation, so it replaces the prefab's own scale.
            gameObject.transform.localScale = PositionConstants.PerspectiveEnlargement;
            gameObject.name = prefab.name;

            // Returns null if the prefab has no AnimalTypeEntity.
            return gameObject.GetComponent<AnimalTypeEntity>();
        }
    }
}
