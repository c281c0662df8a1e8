/*
 * An agent's employment as the character sheet shows it, with a name key built from the value's
 * name.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Agents
{
    public enum AgentEmploymentType
    {
        Unemployed,
        Worker,
        Explorer
    }

    public static class AgentEmploymentTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this AgentEmploymentType value)
        {
            // For example, Worker gives "agent-employment.Worker.name".
            return new LocaKey(TableReferenceId.CharacterSheet, $"agent-employment.{value}.name");
        }
    }
}
