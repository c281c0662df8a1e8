using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Agents.Opinions
{
    /// <summary>
    /// What a member thinks of another one, from the worst to the best.
    /// </summary>
    public enum AgentOpinionCategory
    {
        Enemy,
        Dislike,
        Neutral,
        Like,
        Friend
    }

    public static class AgentOpinionCategoryExtensions
    {
        public static LocaKey ToNameLocaKey(this AgentOpinionCategory value)
        {
            return new LocaKey(TableReferenceId.CharacterSheet, $"agent-opinion.{value}.name");
        }
    }
}
