/*
 * Names the two kinds of caravan and builds each kind's name key in the GameUI table, e.g.
 * caravan.Trade.name.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.Caravan
{
    public enum CaravanType
    {
        Outpost,
        Trade
    }

    public static class CaravanTypeExtensions
    {
        public static LocaKey ToNameLocaKey(this CaravanType value)
        {
            return new LocaKey(TableReferenceId.GameUI, $"caravan.{value}.name");
        }
    }
}
