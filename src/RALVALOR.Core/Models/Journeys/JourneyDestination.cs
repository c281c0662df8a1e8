using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Journeys
{
    public enum JourneyDestination
    {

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

        public static LocaKey ToNameLocaKey(this JourneyDestination value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-destination.{value}.name");
        }

        public static LocaKey ToHeadlineLocaKey(this JourneyDestination value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-destination.{value}.headline");
        }
    }
}
