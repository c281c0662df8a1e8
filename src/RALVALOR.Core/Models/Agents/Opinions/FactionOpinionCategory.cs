using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Agents.Opinions
{
    /// <summary>
    /// What a member thinks of a faction, from the worst to the best.
    /// </summary>
    public enum FactionOpinionCategory
    {
        Opposed,
        Sceptical,
        Neutral,
        Sympathetic,
        Devoted
    }

    public static class FactionOpinionCategoryExtensions
    {
        public static LocaKey ToNameLocaKey(this FactionOpinionCategory value)
        {
            return new LocaKey(TableReferenceId.Factions, $"faction-opinion.{value}.name");
        }
    }
}
