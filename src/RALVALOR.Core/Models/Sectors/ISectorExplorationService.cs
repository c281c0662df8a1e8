using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Sectors
{
    /// <summary>
    /// What exploring one or more sectors of the map brought.
    /// </summary>
    public class SectorExplorationResult
    {
        public SectorExplorationResult(IReadOnlyList<Position> sectorCenters, bool shouldRepositionCamera)
        {
            SectorCenters = sectorCenters;
            ShouldRepositionCamera = shouldRepositionCamera;
        }

        /// <summary>
        /// The centers of the sectors explored.
        /// </summary>
        public IReadOnlyList<Position> SectorCenters { get; }

        /// <summary>
        /// Whether the camera should move to the sectors explored.
        /// </summary>
        public bool ShouldRepositionCamera { get; }
    }

    public interface ISectorExplorationService
    {
        IObservable<SectorExplorationResult> OnSectorExploredAsObservable();

        /// <summary>
        /// The share of the quadrant's tiles that are no longer hidden, from 0 to 1.
        /// </summary>
        float GetExplorationRate(QuadrantId quadrantId);

        /// <summary>
        /// Explores every hidden tile of the quadrant.
        /// </summary>
        void ExploreAll(QuadrantId quadrantId);

        /// <summary>
        /// Explores so many sectors of the quadrant, the nearest to the home first: a sector is the quadrant's tiles
        /// at one distance from the centre of the map.
        /// </summary>
        void Explore(QuadrantId quadrantId, int sectors);
    }
}
