using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Factions
{
    public enum FactionType
    {
        Control,
        Freedom,
        GreenFaith,
        Improvement,
        Protection,
        YellowFaith
    }

    public static class FactionTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this FactionType value)
        {
            return new LocaKey(TableReferenceId.Factions, $"faction.{value}.name");
        }

        public static LocaKey ToDescriptionLocaKey(this FactionType value)
        {
            return new LocaKey(TableReferenceId.Factions, $"faction.{value}.description");
        }
    }
}
