using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Rituals
{
    public enum RitualUnavailabilityReason
    {

    }

    public static class RitualUnavailabilityReasonExtensions
    {
        public static LocaKey ToLocaKey(this RitualUnavailabilityReason value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"ritual-unavailability.{value}.reason");
        }
    }
}
