/*
 * Instantiates locust hive prefabs through the Zenject container, so their injected fields are
 * filled. It also keeps a list of the live hive entities. Each created entity gets its centre tile
 * right away and is removed from the list when its hive reports destruction. TryFindByPosition
 * searches that list by tile position.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core;
using RALVALOR.Core.Models.Locust.Hives;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.UniRx;
using UniRx;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities.Locust.Hives
{
    public class LocustHiveEntityFactory : IFactory<ITile, LocustHiveEntity>
    {
        /// <summary>
        /// Holds only entities whose hive has not yet fired its destroyed event.
        /// </summary>
        private readonly IList<LocustHiveEntity> _instances = new List<LocustHiveEntity>();

        private readonly GameObject _prefab;
        private readonly DiContainer _container;
        private readonly Transform _parent;

        [Inject]
        public LocustHiveEntityFactory(GameObject prefab, DiContainer container, Transform parent)
        {
            _prefab = prefab;
            _container = container;
            _parent = parent;
        }

        public LocustHiveEntity Create(ITile centerTile)
        {
            var go = _container.InstantiatePrefab(_prefab, _parent);
            // The object name includes the hive's Id, so the centre tile must already hold a hive.
            go.name = $"Locust Hive({centerTile.LocustHive.Value.Id})";
            var entity = go.GetComponent<LocustHiveEntity>();
            // Set in the same frame as instantiation, before the entity's Start reads it.
            entity.CenterTile = centerTile;
            _instances.Add(entity);

            // Removes the entity from lookups when its hive is destroyed, even while the object is
            // still fading out.
            centerTile.LocustHive.Value.OnDestroyedAsObservable()
                .Subscribe(_ => { _instances.Remove(entity); })
                .AddToScene();

            return entity;
        }

        public bool TryFindByPosition(Position underlyingPosition, out LocustHiveEntity hiveEntity)
        {
            // A linear scan over every instance and every position of its hive. It returns the
            // first entity whose hive covers the given position, or null.
            hiveEntity = _instances.FirstOrDefault(
                locustHiveEntity => locustHiveEntity.Hive.Positions.Any(position =>
                    underlyingPosition.Equals(position)));

            return hiveEntity != null;
        }
    }
}
