/*
 * The fire is the first standing TheFire. First throws InvalidOperationException while none
 * stands, for example before PlaceStartingBuildings or ReadFrom.
 */
using System.Linq;
using RALVALOR.Core.Models.Buildings.Types;

namespace RALVALOR.Core.Models.Buildings
{
    public class TheFireService : ITheFireService
    {
        private readonly IBuildingService _buildingService;

        public TheFireService(IBuildingService buildingService)
        {
            _buildingService = buildingService;
        }

        public TheFire TheFire => _buildingService.GetBuildingsOfType<TheFire>().First();
    }
}
