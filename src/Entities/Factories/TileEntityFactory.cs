/*
 * Instantiates one tile object per tile position under the tile parent and hands the tile model to
 * its TileEntity. It remembers every position it has built, so later calls for an occupied
 * position do nothing.
 */
namespace RALVALOR.Game.Entities.Factories {
    using System.Collections.Generic;
    using Core.Util;
    using Zenject;
    using Core.Models.Tiles;
    using Entities.Tiles;
    using UnityEngine;
    using Position = Core.Position;

    public class TileEntityFactory {
        private readonly DiContainer _container;
        private readonly GameObject _tilePrefab;
        private readonly Transform _tileParent;
        /// <summary>
        /// Positions already given a tile object by this factory instance; entries are never
        /// removed.
        /// </summary>
        private readonly ISet<Position> _createdTileEntityPositions;

        [Inject]
        public TileEntityFactory(
            DiContainer container,
            GameObject tilePrefab,
            Transform tileParent) {
            _container = container;
            _tilePrefab = tilePrefab;
            _tileParent = tileParent;
            _createdTileEntityPositions = new HashSet<Position>();
        }

        public void Create(ITile tile) {
            // Dedup is by position, not by tile object, so a different tile at an occupied
            // position is ignored.
            if (_createdTileEntityPositions.Contains(tile.Position)) {
                return;
            }

            _createdTileEntityPositions.Add(tile.Position);
            
            GameObject tileGameObject = _container.InstantiatePrefab(
                _tilePrefab,
                tile.Position.ToVector3(),
                Quaternion.identity,
                _tileParent);
            // The object is named after the tile model's runtime class name.
            tileGameObject.name = tile.GetType().Name;
            // Tile is assigned after instantiation, so it is still unset while the prefab is being
            // instantiated and injected.
            tileGameObject.GetComponent<TileEntity>().Tile = tile;
        }
    }
}
