namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// A building that runs a trade route.
    /// </summary>
    public interface ITradeRouteBuilding
    {
        ITradeRoute TradeRoute { get; }
    }
}
