/*
 * Lists the six factions and derives their localization keys, icon CSS class and cluster from each
 * value's name. Renaming a member changes every key and class it looks up. For example,
 * ToNameLocaKey(FactionType.GreenFaith) looks up "faction.GreenFaith.name" in the Factions table.
 */
using RALVALOR.Core.Localization;
using RALVALOR.Core.Util;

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

        public static string ToIconClass(this FactionType value)
        {
            return $"faction-icon-{value.ToKebabCase()}";
        }

        /// <summary>
        /// The faiths form the religious cluster, the philosophies the philosophical one.
        /// </summary>
        public static FactionClusterType ToClusterType(this FactionType value)
        {
            // Only the two faiths are matched, so any faction added later falls into the
            // philosophical cluster unless it is added to this pattern.
            return value is FactionType.GreenFaith or FactionType.YellowFaith
                ? FactionClusterType.Religious
                : FactionClusterType.Philosophical;
        }
    }
}
