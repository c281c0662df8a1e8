/*
 * Supplies the data for one day column. It passes the service's day-fraction stream to every entry
 * model so the entries fade in step with the day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Timeline;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.MainControlBar.Timeline
{
    public class TimelineDayViewModel
    {
        private readonly ITimelineService _timelineService;
        private readonly TimelineDay _timelineDay;

        public TimelineDayViewModel(ITimelineService timelineService, TimelineDay timelineDay)
        {
            _timelineService = timelineService;
            _timelineDay = timelineDay;
        }

        public string Day => _timelineDay.Day.ToString();

        /// <summary>
        /// Only the last day's label fades in, its opacity rising from 0 to 1 as the day passes.
        /// Every earlier day stays fully opaque.
        /// </summary>
        public IObservable<float> DayOpacity => _timelineDay.IsLastDay
            ? _timelineService.FractionOfDayPassed
            : Observable.Return(1f);
        
        public string EvenOddClass => _timelineDay.IsEven ? "even" : "odd";
        
        /// <summary>
        /// The current-day class takes precedence over a special's class. A day that is neither
        /// gets an empty class name.
        /// </summary>
        public string AdditionalDayClass =>
            _timelineDay.IsCurrentDay
                ? "day-current"
                : _timelineDay.Special.Map(special => "day-" + special.ToKebabCase()).OrElse(string.Empty);

        public IEnumerable<TimelineDayEntryViewModel> Entries =>
            _timelineDay.Entries.Select(entry => new TimelineDayEntryViewModel(_timelineService.FractionOfDayPassed, entry));
    }
}
