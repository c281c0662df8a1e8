using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Tiers
{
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
