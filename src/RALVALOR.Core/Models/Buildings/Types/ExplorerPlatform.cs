using RALVALOR.Core.Models.Buildings.BuildingsToPlace;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The platform from which the explorers set out on the tribe's journeys.
    /// </summary>
    public class ExplorerPlatform : Building, IJourneyBuilding, IDestroyableBuilding, IHasDescriptionBuilding
    {
        public ExplorerPlatform(Position center, QuadrantId quadrantId, ITileWater water, IJourney journey)
            : base(BuildingType.ExplorerPlatform, center, quadrantId, water)
        {
            Journey = journey;
        }

        public IJourney Journey { get; }
    }
}
