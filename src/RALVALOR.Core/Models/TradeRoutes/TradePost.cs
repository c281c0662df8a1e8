using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// The building from which caravans trade with another quadrant.
    /// </summary>
    public class TradePost : IBuilding, ITradeRouteBuilding
    {
        public TradePost(QuadrantId quadrantId, ITradeRouteService tradeRouteService)
        {
            QuadrantId = quadrantId;
            TradeRoute = tradeRouteService.CreateTradeRoute(this, quadrantId);
        }

        public QuadrantId QuadrantId { get; }

        public ITradeRoute TradeRoute { get; }
    }
}
