using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Agents.Opinions
{
    public enum FactionOpinionCategory
    {

    }

    public static class FactionOpinionCategoryExtensions
    {
        public static LocaKey ToNameLocaKey(this FactionOpinionCategory value)
        {
            return new LocaKey(TableReferenceId.Factions, $"faction-opinion.{value}.name");
        }
    }
}
