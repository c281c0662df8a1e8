using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Light;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Monument;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Exploration;
using RALVALOR.Core.Models.Tribe;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util.Randomness;

namespace RALVALOR.Core
{
    /// <summary>
    /// The world of the run: its start, and its ticks, which it hands to each service that changes with time, in
    /// the order they are bound.
    /// </summary>
    public class WorldService : IWorldService
    {
        private readonly ITickService _tickService;
        private readonly List<ITimeDependent> _timeDependents;
        private readonly TileService _tileService;
        private readonly ITileExplorationService _tileExplorationService;
        private readonly IMapShapeService _mapShapeService;
        private readonly PlaceBuildingService _placeBuildingService;
        private readonly IAgentService _agentService;
        private readonly IAnimalService _animalService;
        private readonly TribeBalancing _tribeBalancing;
        private readonly MonumentService _monumentService;
        private readonly MonumentDefinition _monumentDefinition;
        private readonly LightService _lightService;

        public WorldService(ITickService tickService, List<ITimeDependent> timeDependents, TileService tileService,
            ITileExplorationService tileExplorationService, IMapShapeService mapShapeService,
            PlaceBuildingService placeBuildingService, IAgentService agentService, IAnimalService animalService,
            TribeBalancing tribeBalancing, MonumentService monumentService, MonumentDefinition monumentDefinition,
            LightService lightService)
        {
            _tickService = tickService;
            _timeDependents = timeDependents;
            _tileService = tileService;
            _tileExplorationService = tileExplorationService;
            _mapShapeService = mapShapeService;
            _placeBuildingService = placeBuildingService;
            _agentService = agentService;
            _animalService = animalService;
            _tribeBalancing = tribeBalancing;
            _monumentService = monumentService;
            _monumentDefinition = monumentDefinition;
            _lightService = lightService;
        }

        /// <summary>
        /// A new run: the tiles, the home quadrant revealed, the fire and the starting resources at its centre, the
        /// tribe around the fire, animals on the home quadrant's other tiles, the monument at the centre of its
        /// quadrant, then the light of it all.
        /// </summary>
        public IEnumerator StartMapAsync()
        {
            _tileService.PlaceTiles();
            yield return null;
            _tileExplorationService.Reveal(QuadrantIdRegister.Main);
            Position start = _mapShapeService.Shape.GetQuadrant(QuadrantIdRegister.Main).Center;
            _placeBuildingService.PlaceStartingBuildings(start);
            yield return null;
            _agentService.SpawnStartingTribe(start, QuadrantIdRegister.Main);
            foreach (ITile tile in _tileService.Tiles
                         .Where(tile => tile.QuadrantId == QuadrantIdRegister.Main && tile.Position != start)
                         .TakeRandom(_tribeBalancing.StartingAnimalCount))
            {
                _animalService.Spawn(tile.Position);
            }

            _monumentService.CreateMonument(_mapShapeService.Shape.GetQuadrant(_monumentDefinition.Quadrant).Center);
            _lightService.LightTiles();
        }

        public void DoTick()
        {
            foreach (ITimeDependent timeDependent in _timeDependents)
            {
                timeDependent.DoTick(_tickService.Tick);
            }
        }
    }
}
