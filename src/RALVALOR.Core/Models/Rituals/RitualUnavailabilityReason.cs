/*
 * Why a ready ritual cannot start; each reason maps to a GameUI localization key built from its
 * name, such as ritual-unavailability.Cooldown.reason.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Rituals
{
    /// <summary>
    /// Why a ready ritual cannot be started.
    /// </summary>
    public enum RitualUnavailabilityReason
    {
        Cooldown,
        BuildingInactive,
        NoShaman,
        NotEnoughMedicine
    }

    public static class RitualUnavailabilityReasonExtensions
    {
        public static LocaKey ToLocaKey(this RitualUnavailabilityReason value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"ritual-unavailability.{value}.reason");
        }
    }
}
