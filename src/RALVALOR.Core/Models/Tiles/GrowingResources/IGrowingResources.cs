using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Tiles.GrowingResources
{
    /// <summary>
    /// The trees, mushrooms, poppies or toads of a tile.
    /// </summary>
    public interface IGrowingResources<T>
    {
        /// <summary>
        /// The ones grown and not yet harvested.
        /// </summary>
        IReadOnlyList<IGrowingResource<T>> Resources { get; }

        IObservable<IGrowingResource<T>> OnResourceSpawnedAsObservable();
    }
}
