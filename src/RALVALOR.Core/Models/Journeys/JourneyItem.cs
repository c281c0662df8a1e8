using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Journeys
{
    public enum JourneyItem
    {

    }

    public static class JourneyItemExtensions
    {
        public static LocaKey ToNameLocaKey(this JourneyItem value)
        {
            return new LocaKey(TableReferenceId.Journey, $"journey-item.{value}.name");
        }
    }
}
