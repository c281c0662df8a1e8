/*
 * Lists the faction clusters and builds each cluster's name localization key from its enum name,
 * for example faction-cluster.Religious.name.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Factions
{
    public enum FactionClusterType
    {
        Philosophical,
        Religious
    }

    public static class FactionClusterTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this FactionClusterType value)
        {
            return new LocaKey(TableReferenceId.Factions, $"faction-cluster.{value}.name");
        }
    }
}
