/*
 * Names the tribe's attributes and turns each into localization keys in the Tribe table.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Tribe
{
    public enum TribeAttributeType
    {
        Agents,
        CohesionThreshold,
        Discontent,
        Fear,
        FearComponent,
        Growth,
        Panic,
        Population,
        QuadrantPopulation,
        Riot,
        Stability,
        Tolerance,
        TribePopulation,
        TribeRiotNegativeChange,
        TribeRiotPositiveChange
    }

    public static class TribeAttributeTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this TribeAttributeType value)
        {
            // The key embeds the enum member's name, so Fear gives tribe-attribute.Fear.name.
            // Renaming a member therefore changes all three of its keys, and the table entries
            // must match.
            return new LocaKey(TableReferenceId.Tribe, $"tribe-attribute.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this TribeAttributeType value)
        {
            return new LocaKey(TableReferenceId.Tribe, $"tribe-attribute.{value}.description");
        }

        public static LocaKey ToLoreLocaKey(this TribeAttributeType value)
        {
            return new LocaKey(TableReferenceId.Tribe, $"tribe-attribute.{value}.lore");
        }
    }
}
