using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings.Buildings;
using RALVALOR.Core.Models.BuildingUpgrades;
using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// A farm whose workers gather the herb of its medicine in its area and deliver it to a spirit lodge, which turns
    /// it into the medicine (one of the farm's quadrant, else any): calendula for yellow, echinacea for red, burdock
    /// for green.
    /// </summary>
    public class MedicineFarm : ProductionBuilding
    {
        private readonly IBuildingService _buildingService;

        public MedicineFarm(BuildingType type, Position center, QuadrantId quadrantId, ITileWater water,
            BuildingDefinition definition, BuildingsModifiers modifiers, IProductionSource source,
            IBuildingService buildingService)
            : base(type, center, quadrantId, water, definition, modifiers, source, null)
        {
            _buildingService = buildingService;
        }

        public ResourceType Herb => Type switch
        {
            BuildingType.YellowMedicineFarm => ResourceType.Calendula,
            BuildingType.RedMedicineFarm => ResourceType.Echinacea,
            _ => ResourceType.Burdock
        };

        protected override bool CanDeliver => Lodge != null;

        private IHasMedicineAccountBuilding Lodge
        {
            get
            {
                List<IHasMedicineAccountBuilding> lodges = _buildingService.GetBuildingsOfType<IHasMedicineAccountBuilding>().ToList();
                return lodges.FirstOrDefault(lodge => lodge.QuadrantId == QuadrantId) ?? lodges.FirstOrDefault();
            }
        }

        protected override void Deliver(IResourceStorage account, float outcome)
        {
            Lodge.DeliverFromFarm(Herb, outcome);
        }
    }
}
