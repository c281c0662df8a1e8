/*
 * Two attributes an agent can be marked with, each turned into keys of the character sheet's
 * localization table for its name and description.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Agents
{
    public enum AgentAttributeType
    {
        DiscontentedAgent,
        FearfulAgent
    }

    public static class AgentAttributeTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this AgentAttributeType value)
        {
            // The key is built from the value's name, so DiscontentedAgent gives
            // "agent-attribute.DiscontentedAgent.name", and renaming a value changes its key.
            return new LocaKey(TableReferenceId.CharacterSheet, $"agent-attribute.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this AgentAttributeType value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"agent-attribute.{value}.description");
        }
    }
}
