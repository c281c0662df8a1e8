namespace RALVALOR.Core.Models.TradeRoutes
{
    public class TradeCaravan
    {
    }
}
