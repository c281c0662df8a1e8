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
        /// <summary>
        /// The journey is not kept here. It is looked up from the service on every read, so the
        /// platform shows the service's current journey.
        /// </summary>
        private readonly IJourneyService _journeyService;

        public ExplorerPlatform(Position center, QuadrantId quadrantId, ITileWater water, IJourneyService journeyService)
            : base(BuildingType.ExplorerPlatform, center, quadrantId, water)
        {
            _journeyService = journeyService;
        }

        /// <summary>
        /// The platform's current journey.
        /// </summary>
        public IJourney Journey => _journeyService.GetJourney(this);
    }
}
