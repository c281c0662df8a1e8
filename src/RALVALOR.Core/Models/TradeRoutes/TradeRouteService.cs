using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.TradeRoutes
{
    public class TradeRouteService : ITradeRouteService
    {
        private readonly ICaravanService _caravanService;
        private readonly List<ITradeRoute> _tradeRoutes = new();

        public TradeRouteService(ICaravanService caravanService)
        {
            _caravanService = caravanService;
        }

        public IReadOnlyList<ITradeRoute> TradeRoutes => _tradeRoutes;

        public ITradeRoute CreateTradeRoute(IBuilding building, QuadrantId origin)
        {
            var tradeRoute = new TradeRoute(_tradeRoutes.Count + 1, building, origin, _caravanService, Destinations, Available);
            _tradeRoutes.Add(tradeRoute);
            return tradeRoute;
        }

        /// <summary>
        /// The unlocked quadrants.
        /// </summary>
        private static IReadOnlyList<QuadrantId> Destinations()
        {
            throw new NotImplementedException("waits for: IQuadrantService.UnlockedQuadrants (issue 10)");
        }

        private static int Available(QuadrantId quadrantId, ResourceType resourceType)
        {
            throw new NotImplementedException("waits for: IResourceAccountService.GetAccount and its amounts (issue 12)");
        }
    }
}
