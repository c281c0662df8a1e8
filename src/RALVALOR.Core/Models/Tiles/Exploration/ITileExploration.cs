using System;

namespace RALVALOR.Core.Models.Tiles.Exploration
{
    /// <summary>
    /// How much the player knows of one tile.
    /// </summary>
    public interface ITileExploration
    {
        TileExplorationStatus Status { get; }

        /// <summary>
        /// The status before and after each change.
        /// </summary>
        IObservable<(TileExplorationStatus From, TileExplorationStatus To)> OnStatusChangedAsObservable();
    }
}
