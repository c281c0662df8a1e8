/*
 * Turns the tick service's day and time changes into timeline data. On each day change it asks the
 * disaster service for the disaster at the start of each entry, over five days, and builds
 * TimelineDay objects. Each entry also gets flags that mark where a disaster span begins or ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Time;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.Timeline
{
    /// <summary>
    /// The coming days with the disasters they hold, a day in four entries of six hours each.
    /// </summary>
    public class TimelineService : ITimelineService
    {
        public const int DaysShown = 5;
        public const int EntriesPerDay = 4;

        private readonly ITickService _tickService;
        private readonly IDisasterService _disasterService;

        public TimelineService(ITickService tickService, IDisasterService disasterService)
        {
            _tickService = tickService;
            _disasterService = disasterService;
        }

        /// <summary>
        /// Builds a new list on each day change; each read of this property makes a new observable.
        /// </summary>
        public IObservable<IReadOnlyList<TimelineDay>> Days =>
            _tickService.Tick.OnDayChangedAsObservable().Select(CreateDays);

        public IObservable<float> FractionOfDayPassed =>
            _tickService.Tick.OnTimeChangedAsObservable().Select(tick => tick.FractionOfDayPassed);

        private IReadOnlyList<TimelineDay> CreateDays(int currentDay)
        {
            // 5 days of 4 entries each gives 20 entries.
            const int entries = DaysShown * EntriesPerDay;
            const int roundsPerEntry = Tick.RoundsPerDay / EntriesPerDay;
            int firstRound = (currentDay - 1) * Tick.RoundsPerDay;
            // Asks for 22 disasters, for indexes -1 to 20: one entry before the first shown and
            // one after the last. So for entry i, specials[i + 1] is its own disaster, specials[i]
            // the one before and specials[i + 2] the one after.
            List<Optional<DisasterType>> specials = Enumerable.Range(-1, entries + 2)
                .Select(index => _disasterService.GetDisasterAt(firstRound + index * roundsPerEntry))
                .ToList();

            // Example: with a disaster on entries 3 to 5, entries 3 and 5 are at the edge and
            // entry 4 is not; a disaster lasting one entry is at the edge on both sides. Entry 0
            // gets reverse index 19.
            return Enumerable.Range(0, DaysShown)
                .Select(day => new TimelineDay(
                    currentDay + day,
                    Enumerable.Range(day * EntriesPerDay, EntriesPerDay)
                        .Select(index => new TimelineDayEntry(
                            index,
                            index % EntriesPerDay,
                            entries - 1 - index,
                            specials[index + 1],
                            specials[index + 1].IsPresent
                            && (!SameSpecial(specials[index], specials[index + 1]) || !SameSpecial(specials[index + 2], specials[index + 1]))))
                        .ToList(),
                    day == 0,
                    day == DaysShown - 1))
                .ToList();
        }

        /// <summary>
        /// Both empty counts as the same; both present counts as the same only when the types are
        /// equal.
        /// </summary>
        private static bool SameSpecial(Optional<DisasterType> a, Optional<DisasterType> b)
        {
            return a.IsPresent == b.IsPresent && (!a.IsPresent || a.Value == b.Value);
        }
    }
}
