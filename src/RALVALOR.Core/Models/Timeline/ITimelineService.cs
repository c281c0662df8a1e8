using System;
using System.Collections.Generic;

namespace RALVALOR.Core.Models.Timeline
{
    public interface ITimelineService
    {
        /// <summary>
        /// The days the timeline shows, from the current one on; new ones with every new day.
        /// </summary>
        IObservable<IReadOnlyList<TimelineDay>> Days { get; }

        IObservable<float> FractionOfDayPassed { get; }
    }
}
