using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Tiers
{
    /// <summary>
    /// The tiers of the building upgrades, in the order they are unlocked; the tiers' balancing defines them.
    /// </summary>
    public enum TierId
    {
    }

    public static class TierIdExtensions
    {
        public static LocaKey ToNameLocaKey(this TierId value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"tier.{value}.name");
        }
    }
}
