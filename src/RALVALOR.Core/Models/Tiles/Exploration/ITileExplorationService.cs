using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Quadrants;
using UniRx;

namespace RALVALOR.Core.Models.Tiles.Exploration
{
    /// <summary>
    /// What the player knows of the map: the positions by exploration status and the changes.
    /// </summary>
    public interface ITileExplorationService
    {
        IReadOnlyCollection<Position> AllPositions { get; }

        IReadOnlyCollection<Position> HiddenPositions { get; }

        IReadOnlyCollection<Position> ExploredPositions { get; }

        IReadOnlyCollection<Position> VisiblePositions { get; }

        /// <summary>
        /// The hidden positions next to an explored or visible one: the edge of the fog.
        /// </summary>
        ISet<Position> HiddenPositionsNextToExploredOrVisible { get; }

        /// <summary>
        /// The positions not visible next to a visible one: the edge of the view.
        /// </summary>
        ISet<Position> HiddenOrExploredPositionsNextToVisible { get; }

        /// <summary>
        /// Once, when the statuses of the placed tiles are known (at once if they are).
        /// </summary>
        IObservable<Unit> OnExplorationReadyAsObservable();

        IObservable<ExplorationStatusChangedResult> OnPositionExploredAsObservable();

        /// <summary>
        /// Gives the tiles at the positions a status; the view animates the uncovering if asked to.
        /// </summary>
        void SetStatus(IEnumerable<Position> positions, TileExplorationStatus status, bool animateUncover = false);

        /// <summary>
        /// Reveals every tile of the quadrant (the home's at the run's start).
        /// </summary>
        void Reveal(QuadrantId quadrantId);
    }
}
