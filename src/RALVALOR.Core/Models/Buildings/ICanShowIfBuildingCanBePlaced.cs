using System;

namespace RALVALOR.Core.Models.Buildings
{
    /// <summary>
    /// A tile's mark of whether the building being placed could stand on it.
    /// </summary>
    public interface ICanShowIfBuildingCanBePlaced
    {
        /// <summary>
        /// Gives a BuildingCanBePlacedStatus rather than a bool, so a tile can show more than two
        /// marks.
        /// </summary>
        IObservable<BuildingCanBePlacedStatus> OnStatusChangedAsObservable();
    }
}
