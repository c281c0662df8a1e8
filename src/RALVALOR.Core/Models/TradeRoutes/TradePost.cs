/*
 * Ties a trade route to a building: the post's constructor asks the route service for a route from
 * its quadrant and keeps that route.
 */
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.Tiles.Water;

namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// The building from which caravans trade with another quadrant.
    /// </summary>
    public class TradePost : Building, ITradeRouteBuilding
    {
        public TradePost(Position center, QuadrantId quadrantId, ITileWater water, ITradeRouteService tradeRouteService)
            : base(BuildingType.TradePost, center, quadrantId, water)
        {
            // The route gets this post as its Building, and the building's center identifies the
            // route in saves.
            TradeRoute = tradeRouteService.CreateTradeRoute(this, quadrantId);
        }

        public ITradeRoute TradeRoute { get; }
    }
}
