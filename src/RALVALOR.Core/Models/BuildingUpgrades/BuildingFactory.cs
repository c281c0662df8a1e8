/*
 * Builds each kind of building, choosing the concrete class and the services and definitions it
 * needs from the building type. For each building it looks up the water of the centre tile, the
 * quadrant's resource account and the type's definition. A switch then picks the class. Types
 * without a dedicated class fall back to a production building if they produce a resource, then to
 * a beds building if the definition has beds, then to a generic building. Production-like
 * buildings receive an IProductionSource from SourceOf, which tells them where in their area they
 * harvest or which tile type they work.
 */
using System;
using System.Linq;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Animals;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceDeduction;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.Water;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Util.Zenject;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public class BuildingFactory : IBuildingFactory
    {
        private readonly BuildingDefinitions _definitions;
        private readonly BuildingsModifiers _modifiers;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly IResourceDeductionOverTimeService _resourceDeductionOverTimeService;
        private readonly IMedicineDistributionService _medicineDistributionService;
        private readonly ITileService _tileService;
        /// <summary>
        /// Read through Value only when an explorer platform is made.
        /// </summary>
        private readonly ILazyInject<IJourneyService> _journeyService;
        /// <summary>
        /// Read through Value only when a trade post is made.
        /// </summary>
        private readonly ILazyInject<ITradeRouteService> _tradeRouteService;
        private readonly IBuildingService _buildingService;
        private readonly IAnimalService _animalService;

        public BuildingFactory(BuildingDefinitions definitions, BuildingsModifiers modifiers,
            IResourceAccountService resourceAccountService, IResourceDeductionOverTimeService resourceDeductionOverTimeService,
            IMedicineDistributionService medicineDistributionService,
            ITileService tileService, ILazyInject<IJourneyService> journeyService,
            ILazyInject<ITradeRouteService> tradeRouteService, IBuildingService buildingService, IAnimalService animalService)
        {
            _buildingService = buildingService;
            _animalService = animalService;
            _tileService = tileService;
            _journeyService = journeyService;
            _tradeRouteService = tradeRouteService;
            _definitions = definitions;
            _modifiers = modifiers;
            _resourceAccountService = resourceAccountService;
            _resourceDeductionOverTimeService = resourceDeductionOverTimeService;
            _medicineDistributionService = medicineDistributionService;
        }

        /// <summary>
        /// The class name must equal a BuildingType member (Create&lt;Granary&gt; parses
        /// "Granary"), or Enum.Parse throws; the cast throws if the switch returns another class
        /// for that type.
        /// </summary>
        public T Create<T>(Position centerPosition, QuadrantId quadrantId) where T : Building
        {
            return (T)Create(Enum.Parse<BuildingType>(typeof(T).Name), centerPosition, quadrantId);
        }

        public Building Create(BuildingType type, Position centerPosition, QuadrantId quadrantId)
        {
            // Null when no tile exists at the centre, so a building may get no water.
            ITileWater water = TileAt(centerPosition)?.TileWater;
            // The quadrant's own account; the fire's eclipse ritual and production buildings are
            // also given the central account.
            IResourceStorage account = _resourceAccountService.GetAccount(quadrantId);
            BuildingDefinition definition = _definitions.Get(type);
            // The cases are checked in order, so a type with its own case never reaches the
            // fallbacks. A type that produces a resource and also has beds becomes a
            // ProductionBuilding, because that test comes before the beds test.
            return type switch
            {
                BuildingType.TheFire => new TheFire(centerPosition, quadrantId, water, _definitions.FireLight, account,
                    _resourceDeductionOverTimeService, new EclipseRitual(_definitions.EclipseRitual, _resourceAccountService.Center)),
                BuildingType.OutpostFire => new OutpostFire(centerPosition, quadrantId, water, _definitions.FireLight, account,
                    _resourceDeductionOverTimeService),
                BuildingType.SpiritLodge => new SpiritLodge(centerPosition, quadrantId, water, definition,
                    _definitions.Ritual, _modifiers.SpiritLodge.Ritual, account,
                    _medicineDistributionService.GetDistributions(quadrantId)),
                BuildingType.ShepherdsGateway => new ShepherdsGateway(centerPosition, quadrantId, water,
                    _definitions.ShepherdsGateway, _animalService),
                BuildingType.ExplorerPlatform => new ExplorerPlatform(centerPosition, quadrantId, water, _journeyService.Value),
                BuildingType.CropField => new CropField(centerPosition, quadrantId, water, _definitions.Crops),
                BuildingType.TradePost => new TradePost(centerPosition, quadrantId, water, _tradeRouteService.Value),
                BuildingType.Granary => new Granary(centerPosition, quadrantId, water),
                BuildingType.Stockpile => new Stockpile(centerPosition, quadrantId, water),
                BuildingType.HuntersHall => new HuntersHall(centerPosition, quadrantId, water, definition, _modifiers,
                    new AnimalSource(_animalService)),
                BuildingType.Excavation => new Excavation(centerPosition, quadrantId, water, definition, _modifiers,
                    SourceOf(type)),
                BuildingType.YellowMedicineFarm or BuildingType.RedMedicineFarm or BuildingType.GreenMedicineFarm =>
                    new MedicineFarm(type, centerPosition, quadrantId, water, definition, _modifiers, SourceOf(type), _buildingService),
                _ when type.ToProducedResourceType() != null => new ProductionBuilding(type, centerPosition,
                    quadrantId, water, definition, _modifiers, SourceOf(type), _resourceAccountService.Center),
                _ when definition.Beds > 0 => new BedsBuilding(type, centerPosition, quadrantId, water, definition.Beds),
                _ => new OtherBuilding(type, centerPosition, quadrantId, water)
            };
        }

        /// <summary>
        /// What a production building takes from its area: the lumber camp trees, the medicine farms the mushrooms,
        /// poppies and toads, the crop farm the crops of its fields, the pits and mines their rock and ore, the
        /// excavation ruins; the others nothing.
        /// </summary>
        private IProductionSource SourceOf(BuildingType type)
        {
            // Harvest sources take a lookup from a position to what grows or lives there,
            // evaluated each time it is called. Crop fields placed after the farm are therefore
            // found, matched by their centre. Tile-type sources work tiles of one type. Any other
            // type gets null.
            return type switch
            {
                BuildingType.LumberCamp => new HarvestSource(position => TileAt(position)?.Resources.Trees),
                BuildingType.YellowMedicineFarm => new HarvestSource(position => TileAt(position)?.Resources.Mushrooms),
                BuildingType.RedMedicineFarm => new HarvestSource(position => TileAt(position)?.Resources.Poppies),
                BuildingType.GreenMedicineFarm => new HarvestSource(position => TileAt(position)?.Resources.Toads),
                BuildingType.CropFarm => new HarvestSource(position => _buildingService.GetBuildingsOfType<CropField>()
                    .FirstOrDefault(field => field.Center == position)?.Crops),
                BuildingType.StonePit => new TileTypeSource(_tileService, TileType.Rock),
                BuildingType.CopperOreMine => new TileTypeSource(_tileService, TileType.CopperOre),
                BuildingType.Excavation => new TileTypeSource(_tileService, TileType.Ruins),
                _ => null
            };
        }

        /// <summary>
        /// Exists is checked first, so positions off the map yield null instead of reaching Get.
        /// </summary>
        private ITile TileAt(Position position)
        {
            return _tileService.Exists(position) ? _tileService.Get(position) : null;
        }
    }
}
