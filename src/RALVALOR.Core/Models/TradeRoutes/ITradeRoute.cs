namespace RALVALOR.Core.Models.TradeRoutes
{
    public interface ITradeRoute
    {
    }
}
