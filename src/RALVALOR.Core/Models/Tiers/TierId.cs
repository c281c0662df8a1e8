namespace RALVALOR.Core.Models.Tiers
{
    /// <summary>
    /// The tiers of the building upgrades, in the order they are unlocked; the tiers' balancing defines them.
    /// </summary>
    public enum TierId
    {
        Tier1,
        Tier2
    }
}
