using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Agents.Opinions
{
    public enum AgentOpinionCategory
    {

    }

    public static class AgentOpinionCategoryExtensions
    {
        public static LocaKey ToNameLocaKey(this AgentOpinionCategory value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"agent-opinion.{value}.name");
        }
    }
}
