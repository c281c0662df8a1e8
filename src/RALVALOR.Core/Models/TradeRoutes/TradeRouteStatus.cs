/*
 * Gives each route status a localisation key for its action label.
 */
using RALVALOR.Core.Localization;

namespace RALVALOR.Core.Models.TradeRoutes
{
    public enum TradeRouteStatus
    {
        Started,
        Stopped
    }

    public static class TradeRouteStatusExtensions
    {
        public static LocaKey ToActionLocaKey(this TradeRouteStatus value)
        {
            // E.g. Stopped gives trade-route-status.Stopped.action.
            return new LocaKey(TableReferenceId.UserInterface_SelectedTradeRoute, $"trade-route-status.{value}.action");
        }
    }
}
