using RALVALOR.Core.Models.Disasters;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Timeline
{
    /// <summary>
    /// A quarter of a day in the timeline, with the disaster that holds at its start, if any.
    /// </summary>
    public class TimelineDayEntry
    {
        public TimelineDayEntry(int index, int indexInDay, int reverseIndexInTimeline, Optional<DisasterType> special,
            bool specialIsAtEdge)
        {
            Index = index;
            IndexInDay = indexInDay;
            ReverseIndexInTimeline = reverseIndexInTimeline;
            Special = special;
            SpecialIsAtEdge = specialIsAtEdge;
        }

        /// <summary>
        /// The place of the entry in the timeline, from the first (0).
        /// </summary>
        public int Index { get; }

        public int IndexInDay { get; }

        /// <summary>
        /// The place of the entry in the timeline, from the last (0).
        /// </summary>
        public int ReverseIndexInTimeline { get; }

        public Optional<DisasterType> Special { get; }

        /// <summary>
        /// Whether the disaster begins or ends with this entry.
        /// </summary>
        public bool SpecialIsAtEdge { get; }
    }
}
