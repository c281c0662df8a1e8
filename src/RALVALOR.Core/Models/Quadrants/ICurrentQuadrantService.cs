using System;

namespace RALVALOR.Core.Models.Quadrants
{
    /// <summary>
    /// The quadrant the camera looks at.
    /// </summary>
    public interface ICurrentQuadrantService
    {
        QuadrantId CurrentQuadrantId { get; }

        /// <summary>
        /// The current quadrant at once on subscription, then at each change.
        /// </summary>
        IObservable<QuadrantId> OnCurrentQuadrantIdChangedAsObservable();

        /// <summary>
        /// The camera looks at the position: its quadrant, if it is on the map, becomes the current one.
        /// </summary>
        void Focus(Position position);
    }
}
