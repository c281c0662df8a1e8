/*
 * Picks the map class that the configuration's Type names and resolves it from the
 * dependency-injection container, so each map gets its own constructor arguments, such as the
 * configuration for layout maps. The type is read on each Create call, not when the factory is
 * built.
 */
using System;
using RALVALOR.Core.Maps;
using Zenject;

namespace RALVALOR.Core.Models.Maps
{
    /// <summary>
    /// Gives the map that the map configuration names.
    /// </summary>
    public class MapTypeFactory : IFactory<IMap>
    {
        private readonly MapConfiguration _configuration;
        private readonly DiContainer _container;

        public MapTypeFactory(MapConfiguration configuration, DiContainer container)
        {
            _configuration = configuration;
            _container = container;
        }

        public IMap Create()
        {
            // A Type value with no case here, such as an integer cast outside the enum, throws
            // instead of returning a null map.
            return _configuration.Type switch
            {
                MapType.Playground => _container.Resolve<PlaygroundMap>(),
                MapType.Gameplay => _container.Resolve<GameplayMap>(),
                MapType.LateGame => _container.Resolve<LateGameMap>(),
                MapType.Balancing => _container.Resolve<BalancingMap>(),
                MapType.Generated => _container.Resolve<GeneratedMap>(),
                _ => throw new ArgumentOutOfRangeException(nameof(_configuration.Type), _configuration.Type, null)
            };
        }
    }
}
