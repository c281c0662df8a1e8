/*
 * Turns the timeline service's streams into a list of day view models and a horizontal offset for
 * the days container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Timeline;
using UniRx;
using UnityEngine.UIElements;

namespace RALVALOR.Game.UI.MainControlBar.Timeline
{
    public class TimelineViewModel
    {
        private const float WidthOfOneDayViewInPixel = 80;

        private readonly ITimelineService _timelineService;

        public TimelineViewModel(ITimelineService timelineService)
        {
            _timelineService = timelineService;
        }

        /// <summary>
        /// The strip shifts left by up to one day's width. At fraction 0.25 the offset is -20 px,
        /// and at 1 it is -80 px.
        /// </summary>
        public IObservable<Length> PositionLeft =>
            _timelineService.FractionOfDayPassed.Select(value => (Length) (-value * WidthOfOneDayViewInPixel));

        /// <summary>
        /// Every emission of days builds a fresh list of day view models.
        /// </summary>
        public IObservable<IList<TimelineDayViewModel>> Days =>
            _timelineService.Days.Select(days =>
                days.Select(day => new TimelineDayViewModel(_timelineService, day)).ToList());
    }
}
