using System;
using System.Collections.Generic;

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
    }
}
