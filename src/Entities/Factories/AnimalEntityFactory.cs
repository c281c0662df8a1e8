/*
 * Creates the scene object for an animal model. The animal prefab is instantiated through the
 * Zenject container at the animal's current position under the shared holder transform. The object
 * is then named, bound to its AnimalEntity component, and given a type-specific child visual from
 * AnimalTypeEntityFactory.
 */
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Util;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Factories
{
    /// <summary>
    /// This class is a factory for <see cref="AnimalEntity"/> instances.
    /// </summary>
    public class AnimalEntityFactory : IFactory<IAnimal, AnimalEntity>
    {
        private readonly DiContainer _container;
        private readonly AnimalTypeEntityFactory _animalTypeEntityFactory;
        private readonly GameObject _animalPrefab;
        private readonly Transform _agentHolder;

        [Inject]
        public AnimalEntityFactory(
            DiContainer container,
            AnimalTypeEntityFactory animalTypeEntityFactory,
            GameObject animalPrefab,
            Transform agentHolder
        )
        {
            _container = container;
            _animalTypeEntityFactory = animalTypeEntityFactory;
            _animalPrefab = animalPrefab;
            _agentHolder = agentHolder;
        }

        /// <summary>
        /// Creates an instance of <see cref="AnimalEntity"/>.
        /// </summary>
        /// <param name="animal">The corresponding animal.</param>
        /// <returns>Returns an instance of <see cref="AnimalEntity"/></returns>
        public AnimalEntity Create(IAnimal animal)
        {
            var gameObject = _container.InstantiatePrefab(
                prefab: _animalPrefab,
                position: animal.CurrentPosition.ToVector3(),
                rotation: Quaternion.identity,
                parentTransform: _agentHolder
            );

            // An animal with Id 7 whose class is X gets the name Animal-7-X.
            gameObject.name = $"Animal-{animal.Id}-{animal.GetType().Name}";

            var entity = gameObject.GetComponent<AnimalEntity>();
            entity.Animal = animal;
            // The child visual is parented to this object, and its prefab is looked up by the
            // animal's runtime type, so a type without a dictionary entry throws
            // KeyNotFoundException here.
            entity.AnimalTypeEntity = _animalTypeEntityFactory.Create(animal, gameObject);

            return entity;
        }
    }
}
