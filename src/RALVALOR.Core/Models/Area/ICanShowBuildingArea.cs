using System;

namespace RALVALOR.Core.Models.Area
{
    /// <summary>
    /// A tile that shows whether it lies in the area of the building being placed.
    /// </summary>
    public interface ICanShowBuildingArea
    {
        /// <summary>
        /// Whether the area is shown: at once on subscription, then at each change.
        /// </summary>
        IObservable<bool> OnStatusChangedAsObservable();
    }
}
