namespace RALVALOR.Core.Models.TradeRoutes
{
    public interface ITradeRouteBuilding
    {
    }
}
