/*
 * Builds the localization keys of each registration kind in the Buildings table from the enum's
 * name. For example, Beds gives "registration.Beds.name", "registration.Beds.change" and
 * "registration.Beds.empty".
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Buildings.Registrations
{
    public enum RegistrationType
    {
        Workers,
        Beds,
        Explorers,
        Passengers
    }

    public static class RegistrationTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this RegistrationType value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"registration.{value}.name");
        }

        public static LocaKey ToChangeLocaKey(this RegistrationType value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"registration.{value}.change");
        }

        public static LocaKey ToEmptyLocaKey(this RegistrationType value)
        {
            return new LocaKey(TableReferenceId.Buildings, $"registration.{value}.empty");
        }
    }
}
