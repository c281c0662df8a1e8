using RALVALOR.Core.Models.Journeys;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// A building from which the tribe's journeys start.
    /// </summary>
    public interface IJourneyBuilding : IBuilding
    {
        /// <summary>
        /// ExplorerPlatform asks the journey service for this on every read.
        /// </summary>
        IJourney Journey { get; }
    }
}
