using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Quadrants
{
    public interface IQuadrantService
    {
        IReadOnlyList<IQuadrant> Quadrants { get; }

        /// <summary>
        /// This is a sequence, not a list: copy it when it is needed by index or more than once.
        /// </summary>
        IEnumerable<IQuadrant> UnlockedQuadrants { get; }

        IQuadrant GetQuadrant(QuadrantId quadrantId);

        /// <summary>
        /// Each quadrant at once on subscription, then each one that changes.
        /// </summary>
        IObservable<IQuadrant> OnAnyQuadrantChangedAsObservable();
    }
}
