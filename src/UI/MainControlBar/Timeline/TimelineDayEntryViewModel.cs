/*
 * Works out how one timeline entry looks. It picks a graphic class from the entry's special event
 * and a class for its position in the day. It also supplies a tooltip and an opacity stream that
 * fades entries near the end of the timeline as the day advances.
 */
using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Timeline;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Game.UI.MainControlBar.Timeline
{
    public class TimelineDayEntryViewModel
    {
        /// <summary>
        /// Width of the fade band, in entries. The opacity formula's literals 4 and .25 match this
        /// value and its reciprocal.
        /// </summary>
        private const int EntriesToFade = 4;

        private readonly IObservable<float> _fractionOfTimePassed;
        private readonly TimelineDayEntry _timelineDayEntry;

        public TimelineDayEntryViewModel(IObservable<float> fractionOfTimePassed, TimelineDayEntry timelineDayEntry)
        {
            _fractionOfTimePassed = fractionOfTimePassed;
            _timelineDayEntry = timelineDayEntry;
        }

        /// <summary>
        /// A special at the edge uses the small graphics and any other special uses the large ones,
        /// with the variant cycling by entry index. With 3 large graphics, Index 7 gives 7 % 3 + 1
        /// = 2, so the class ends in "-segment-large-2". An entry with no special gets an empty
        /// class.
        /// </summary>
        public string BackgroundStyle => _timelineDayEntry.Special.Map(special =>
                {
                    var size = _timelineDayEntry.SpecialIsAtEdge ? "small" : "large";
                    var amount = _timelineDayEntry.SpecialIsAtEdge
                        ? special.GetNumberOfSmallGraphics()
                        : special.GetNumberOfLargeGraphics();
                    var variant = _timelineDayEntry.Index % amount + 1;

                    return $"{special.ToKebabCase()}-segment-{size}-{variant}";
                })
                .OrElse("");

        /// <summary>
        /// Only entries with ReverseIndexInTimeline below 8 follow the day fraction; all others
        /// stay fully opaque.
        /// </summary>
        public IObservable<float> Opacity =>
            _timelineDayEntry.ReverseIndexInTimeline < 2 * 4
                ? _fractionOfTimePassed.Select(fraction =>
                {
                    // At fraction 0, first is 4 - 0 - 1 = 3 and last is 7, so reverse indices 0-2
                    // are hidden, 7 is opaque and 5 gets (5-3)/4 = 0.5. At fraction 0.3, 4 * 0.3
                    // truncates to 1, giving first = 2, so index 3 gets 1/4 + 0.05 = 0.3. The
                    // modulo term smooths opacity within each quarter of the day.
                    var firstFadingEntry = EntriesToFade - (int) (EntriesToFade * fraction) - 1;
                    var lastFadingEntry = firstFadingEntry + EntriesToFade;
                    if (_timelineDayEntry.ReverseIndexInTimeline < firstFadingEntry)
                    {
                        return 0;
                    }

                    if (_timelineDayEntry.ReverseIndexInTimeline >= lastFadingEntry)
                    {
                        return 1;
                    }

                    return (_timelineDayEntry.ReverseIndexInTimeline - firstFadingEntry) / 4f + fraction % .25f;
                })
                : Observable.Return(1f);

        /// <summary>
        /// The text is built when the tooltip asks for it, so localization happens at display time.
        /// An entry with no special yields an empty text.
        /// </summary>
        public Func<string> Description => () =>
        {
            var optional = _timelineDayEntry.Special;
            return optional.Map(special =>
                    special.ToNameLocaKey().Localize().ToWhite() + "\n" + special.ToDescriptionLocaKey().Localize())
                .OrElse("");
        };

        /// <summary>
        /// Only positions 0 to 3 are mapped, and any other IndexInDay throws. Entries must
        /// therefore sit at one of four positions in their day.
        /// </summary>
        public string IndexInDayClass => _timelineDayEntry.IndexInDay switch
        {
            0 => "first",
            1 => "second",
            2 => "third",
            3 => "fourth",
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
