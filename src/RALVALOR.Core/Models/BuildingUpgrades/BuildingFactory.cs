using System;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Buildings.Types;
using RALVALOR.Core.Models.EclipseRituals;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Medicine.Distribution;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles;
using RALVALOR.Core.Models.Tiles.GrowingResources;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.BuildingUpgrades
{
    public class BuildingFactory : IBuildingFactory
    {
        private readonly BuildingDefinitions _definitions;
        private readonly BuildingsModifiers _modifiers;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly IMedicineDistributionService _medicineDistributionService;
        private readonly ITileService _tileService;

        public BuildingFactory(BuildingDefinitions definitions, BuildingsModifiers modifiers,
            IResourceAccountService resourceAccountService, IMedicineDistributionService medicineDistributionService,
            ITileService tileService)
        {
            _tileService = tileService;
            _definitions = definitions;
            _modifiers = modifiers;
            _resourceAccountService = resourceAccountService;
            _medicineDistributionService = medicineDistributionService;
        }

        public T Create<T>(Position centerPosition, QuadrantId quadrantId) where T : Building
        {
            return (T)Create(Enum.Parse<BuildingType>(typeof(T).Name), centerPosition, quadrantId);
        }

        public Building Create(BuildingType type, Position centerPosition, QuadrantId quadrantId)
        {
            ITileWater water = _tileService.Get(centerPosition).TileWater;
            return type switch
            {
                BuildingType.TheFire => new TheFire(centerPosition, quadrantId, water, _definitions.FireLight,
                    _resourceAccountService.GetAccount(quadrantId),
                    new EclipseRitual(_definitions.EclipseRitual, _resourceAccountService.Center)),
                BuildingType.OutpostFire => new OutpostFire(centerPosition, quadrantId, water, _definitions.FireLight,
                    _resourceAccountService.GetAccount(quadrantId)),
                BuildingType.SpiritLodge => new SpiritLodge(centerPosition, quadrantId, water, _definitions.Get(type),
                    _definitions.Ritual, _modifiers.SpiritLodge.Ritual, _resourceAccountService.GetAccount(quadrantId),
                    _medicineDistributionService.GetDistributions(quadrantId)),
                BuildingType.ShepherdsGateway => new ShepherdsGateway(centerPosition, quadrantId, water,
                    _definitions.ShepherdsGateway),
                BuildingType.ExplorerPlatform => new ExplorerPlatform(centerPosition, quadrantId, water, NewJourney()),
                BuildingType.CropField => new CropField(centerPosition, quadrantId, water, NewCrops()),
                BuildingType.TradePost => throw new NotImplementedException("waits for: TradePost as a Building (d13)"),
                BuildingType.Granary => new Granary(centerPosition, quadrantId, water),
                BuildingType.Stockpile => new Stockpile(centerPosition, quadrantId, water),
                BuildingType.HuntersHall => new HuntersHall(centerPosition, quadrantId, water, _definitions.Get(type),
                    _modifiers),
                _ when type.ToProducedResourceType() != null => new ProductionBuilding(type, centerPosition,
                    quadrantId, water, _definitions.Get(type), _modifiers),
                _ when _definitions.Get(type).Beds > 0 => new BedsBuilding(type, centerPosition, quadrantId, water,
                    _definitions.Get(type).Beds),
                _ => new OtherBuilding(type, centerPosition, quadrantId, water)
            };
        }

        private static IJourney NewJourney()
        {
            throw new NotImplementedException("waits for: the platform's journey from IJourneyService (d13)");
        }

        private static IHarvestableResources NewCrops()
        {
            throw new NotImplementedException("waits for: the growing crops of IHarvestableResources (d10)");
        }
    }
}
