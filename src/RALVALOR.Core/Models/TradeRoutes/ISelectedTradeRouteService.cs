namespace RALVALOR.Core.Models.TradeRoutes
{
    public interface ISelectedTradeRouteService
    {
    }
}
