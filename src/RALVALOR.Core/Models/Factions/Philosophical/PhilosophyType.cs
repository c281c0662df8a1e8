/*
 * Names the four philosophies, builds their localization keys from the member names and maps each
 * philosophy to its faction. For example, ToLoreLocaKey(PhilosophyType.FreedomBias) looks up
 * "philosophy.FreedomBias.lore" in the Factions table.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Factions.Philosophical
{
    public enum PhilosophyType
    {
        ControlBias,
        FreedomBias,
        ImprovementBias,
        ProtectionBias
    }

    public static class PhilosophyTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this PhilosophyType value)
        {
            return new LocaKey(TableReferenceId.Factions, $"philosophy.{value}.name");
        }

        public static LocaKey ToLoreLocaKey(this PhilosophyType value)
        {
            return new LocaKey(TableReferenceId.Factions, $"philosophy.{value}.lore");
        }

        /// <summary>
        /// The faction that holds the philosophy.
        /// </summary>
        public static FactionType ToFactionType(this PhilosophyType value)
        {
            return value switch
            {
                PhilosophyType.ControlBias => FactionType.Control,
                PhilosophyType.FreedomBias => FactionType.Freedom,
                PhilosophyType.ImprovementBias => FactionType.Improvement,
                _ => FactionType.Protection
            };
        }
    }
}
