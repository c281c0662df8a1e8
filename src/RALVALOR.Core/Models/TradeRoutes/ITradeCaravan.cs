namespace RALVALOR.Core.Models.TradeRoutes
{
    public interface ITradeCaravan
    {
    }
}
