/*
 * Creates an icon for a model object. The prefab is chosen from the object's runtime type,
 * instantiated through the container under the parent, and its WorldIconEntity<T> component
 * receives the object as Entity. The parameter named iconType is the model object itself.
 */
using System;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.ResourceClusters;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.WorldIcons
{
    public class WorldIconEntityFactory<T> : IFactory<T, WorldIconEntity<T>>
    {
        private readonly DiContainer _container;
        private readonly Transform _parent;
        private readonly IFactory<WorldIconType, GameObject> _iconEntityPrefabFactory;

        [Inject]
        public WorldIconEntityFactory(DiContainer container, Transform parent, IFactory<WorldIconType, GameObject> iconEntityPrefabFactory) {
            _container = container;
            _parent = parent;
            _iconEntityPrefabFactory = iconEntityPrefabFactory;
        }

        public WorldIconEntity<T> Create(T iconType)
        {
            var prefab = GetPrefab(iconType);

            var icon = _container.InstantiatePrefab(prefab, _parent).GetComponent<WorldIconEntity<T>>();
            icon.Entity = iconType;

            return icon;
        }

        private GameObject GetPrefab(T type)
        {
            // Checks the runtime value rather than T. Null, or any object that is neither a
            // ResourceCluster nor an ILocustHive, throws ArgumentOutOfRangeException.
            if (type is ResourceCluster) return _iconEntityPrefabFactory.Create(WorldIconType.ResourceCluster);
            if (type is ILocustHive) return _iconEntityPrefabFactory.Create(WorldIconType.LocustHive);

            throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }
}
