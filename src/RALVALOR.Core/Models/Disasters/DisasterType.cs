using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Disasters
{
    public enum DisasterType
    {
        Cataclysm,
        Eclipse,
        Flood,
        Locust,
        LocustPlague,
        Locusts,
        Plague
    }

    public static class DisasterTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this DisasterType value)
        {
            return new LocaKey(TableReferenceId.Disasters, $"disaster.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this DisasterType value)
        {
            return new LocaKey(TableReferenceId.Disasters, $"disaster.{value}.description");
        }
    }
}
