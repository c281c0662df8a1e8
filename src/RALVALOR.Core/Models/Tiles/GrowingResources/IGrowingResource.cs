using System;
using UniRx;

namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    /// <summary>
    /// One tree, mushroom, poppy or toad of a tile.
    /// </summary>
    public interface IGrowingResource<T>
    {
        /// <summary>
        /// Its place on the tile.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// The id of the agent harvesting it, while one does.
        /// </summary>
        int? Harvester { get; }

        IObservable<Unit> OnResourceStartHarvestAsObservable();

        IObservable<Unit> OnResourceHarvestedAsObservable();
    }
}
