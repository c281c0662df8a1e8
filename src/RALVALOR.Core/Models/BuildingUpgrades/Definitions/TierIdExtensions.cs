using RALVALOR.Core.Localization;
using RALVALOR.Core.Models.Tiers;

namespace RALVALOR.Core.Models.BuildingUpgrades.Definitions
{
    /// <summary>
    /// The tiers' texts, here where every caller (the upgrade views, the localization check) looks for them.
    /// </summary>
    public static class TierIdExtensions
    {
        public static LocaKey ToNameLocaKey(this TierId value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"tier.{value}.name");
        }
    }
}
