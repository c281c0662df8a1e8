using System;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Journeys
{
    /// <summary>
    /// The direction a journey heads to: the outer regions of the map.
    /// </summary>
    public enum JourneyDestination
    {
        North,
        NorthEast,
        NorthWest,
        South,
        SouthEast,
        West
    }

    public static class JourneyDestinationExtensions
    {
        /// <summary>
        /// The headline of the n-th destination of a journey ("First stop", "Second stop", ...).
        /// </summary>
        public static LocaKey GetDestinationHeadlineOrdinalLocaKey(int ordinal)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-destination.headline.ordinal.{ordinal}");
        }

        /// <summary>
        /// The quadrant of the same name, which the journey explores.
        /// </summary>
        public static QuadrantId ToQuadrantId(this JourneyDestination value)
        {
            return Enum.Parse<QuadrantId>(value.ToString());
        }

        public static LocaKey ToNameLocaKey(this JourneyDestination value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-destination.{value}.name");
        }

        public static LocaKey ToHeadlineLocaKey(this JourneyDestination value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-destination.{value}.headline");
        }

        /// <summary>
        /// The headline of the journey with the given number to this destination.
        /// </summary>
        public static string LocalizeHeadline(this JourneyDestination value, int journeyNumber)
        {
            return value.ToHeadlineLocaKey().Format(new { ordinal = GetDestinationHeadlineOrdinalLocaKey(journeyNumber).Localize() });
        }
    }
}
