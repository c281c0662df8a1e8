using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Disasters;

namespace RALVALOR.Core.Models.Timeline
{
    /// <summary>
    /// What the timeline shows of a disaster (its texts also where the disasters' namespace is not at hand).
    /// </summary>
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

        public static LocaKey ToNameLocaKey(this DisasterType type) => DisasterTypeExtensions.ToNameLocaKey(type);

        public static LocaKey ToDescriptionLocaKey(this DisasterType type) => DisasterTypeExtensions.ToDescriptionLocaKey(type);
    }
}
