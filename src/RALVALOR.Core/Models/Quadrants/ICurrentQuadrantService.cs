using System;

namespace RALVALOR.Core.Models.Quadrants
{
    /// <summary>
    /// The quadrant the camera looks at: the one of the tile in the middle of its view, while that is on the map.
    /// </summary>
    public interface ICurrentQuadrantService
    {
        QuadrantId CurrentQuadrantId { get; }

        /// <summary>
        /// The current quadrant at once on subscription, then at each change.
        /// </summary>
        IObservable<QuadrantId> OnCurrentQuadrantIdChangedAsObservable();
    }
}
