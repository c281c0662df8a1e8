/*
 * One day of the timeline as TimelineService builds it: its number, its entries in order, and
 * flags for the first and last day shown.
 */
using System.Collections.Generic;
using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Timeline
{
    /// <summary>
    /// A day of the timeline with its entries; its disaster is the first one among its entries.
    /// </summary>
    public class TimelineDay
    {
        public TimelineDay(int day, IReadOnlyList<TimelineDayEntry> entries, bool isCurrentDay, bool isLastDay)
        {
            Day = day;
            Entries = entries;
            IsCurrentDay = isCurrentDay;
            IsLastDay = isLastDay;
        }

        public int Day { get; }

        public IReadOnlyList<TimelineDayEntry> Entries { get; }

        public bool IsCurrentDay { get; }

        public bool IsLastDay { get; }

        /// <summary>
        /// For example, day 3 gives false and day 4 gives true.
        /// </summary>
        public bool IsEven => Day % 2 == 0;

        public Optional<DisasterType> Special
        {
            get
            {
                // Scans the entries in order and returns the first present disaster, so a second
                // disaster later in the same day is not shown here.
                foreach (TimelineDayEntry entry in Entries)
                {
                    if (entry.Special.IsPresent)
                    {
                        return entry.Special;
                    }
                }

                return Optional<DisasterType>.Empty;
            }
        }
    }
}
