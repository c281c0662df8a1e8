/*
 * Adds a TileTypeSpecificEntity subclass to an existing GameObject through the container, passing
 * the tile and the shared graphics object.
 */
namespace RALVALOR.Game.Entities.Factories {
    using Core.Models.Tiles;
    using Zenject;
    using Entities.Tiles;
    using UnityEngine;

    public class TileTypeSpecificEntityFactory {
        private readonly DiContainer _container;
        private readonly Graphics _graphics;

        [Inject]
        public TileTypeSpecificEntityFactory(
            DiContainer container,
            Graphics graphics) {
            _container = container;
            _graphics = graphics;
        }

        public T Create<T>(GameObject gameObject, ITile tile) where T : TileTypeSpecificEntity {
            // Tile and graphics are the explicit injection arguments, in that order, whatever T
            // is.
            return _container.InstantiateComponent<T>(gameObject, new object[] { tile, _graphics });
        }
    }
}
