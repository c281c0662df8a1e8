using RALVALOR.Core.Models.Disasters;

namespace RALVALOR.Core.Models.Timeline
{
    public static class TimelineExtensions
    {
        /// <summary>
        /// How many variants the timeline's art has of a disaster's segment at the edge of its span.
        /// </summary>
        public static int GetNumberOfSmallGraphics(this DisasterType type) => 1;

        /// <summary>
        /// How many variants the timeline's art has of a disaster's segment within its span.
        /// </summary>
        public static int GetNumberOfLargeGraphics(this DisasterType type) => 1;
    }
}
