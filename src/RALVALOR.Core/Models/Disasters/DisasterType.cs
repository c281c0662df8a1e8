/*
 * Names the disasters a run can have and turns each into the localization keys of its name and
 * description and into the music switch that plays while it lasts.
 */
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

namespace RALVALOR.Core.Models.Disasters
{
    public enum DisasterType
    {
        Cataclysm,
        Eclipse,
        Flood,
        Locust,
        Plague,
        /// <summary>
        /// Locusts and LocustPlague share Locust's value, so every check or switch on Locust also
        /// takes them.
        /// </summary>
        Locusts = Locust,
        LocustPlague = Locust
    }

    public static class DisasterTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this DisasterType value)
        {
            return new LocaKey(TableReferenceId.Disasters, $"disaster.{Enums.NameOf(value)}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this DisasterType value)
        {
            // Differs from the name key only in its last part, in the same Disasters table.
            return new LocaKey(TableReferenceId.Disasters, $"disaster.{Enums.NameOf(value)}.description");
        }

        /// <summary>
        /// The music's global switch that is on while the disaster lasts, if it has one.
        /// </summary>
        public static FabricGlobalSwitchName? ToGlobalSwitchName(this DisasterType value)
        {
            // Plague, and any value not listed, gets null and so turns on no switch.
            return value switch
            {
                DisasterType.Cataclysm => FabricGlobalSwitchName.CATACLYSM,
                DisasterType.Eclipse => FabricGlobalSwitchName.ECLIPSE,
                DisasterType.Flood => FabricGlobalSwitchName.FLOOD,
                DisasterType.Locust => FabricGlobalSwitchName.LOCUSTS,
                _ => null
            };
        }
    }
}
