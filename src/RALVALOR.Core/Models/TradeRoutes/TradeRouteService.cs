using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;

namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// The trade posts' routes; a route leads to another unlocked quadrant and trades what the accounts hold.
    /// </summary>
    public class TradeRouteService : ITradeRouteService
    {
        private readonly Balancing _balancing;
        private readonly ICaravanService _caravanService;
        private readonly IQuadrantService _quadrantService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly List<ITradeRoute> _tradeRoutes = new();

        public TradeRouteService(Balancing balancing, ICaravanService caravanService, IQuadrantService quadrantService,
            IResourceAccountService resourceAccountService)
        {
            _balancing = balancing;
            _caravanService = caravanService;
            _quadrantService = quadrantService;
            _resourceAccountService = resourceAccountService;
        }

        public IReadOnlyList<ITradeRoute> TradeRoutes => _tradeRoutes;

        public ITradeRoute CreateTradeRoute(IBuilding building, QuadrantId origin)
        {
            var tradeRoute = new TradeRoute(_tradeRoutes.Count + 1, building, origin, _balancing.Caravans.TradePassengerSlots,
                _caravanService,
                () => _quadrantService.UnlockedQuadrants.Select(quadrant => quadrant.Id).Where(id => id != origin).ToList(),
                (quadrantId, resourceType) => (int)_resourceAccountService.GetAccount(quadrantId).Amount(resourceType));
            _tradeRoutes.Add(tradeRoute);
            return tradeRoute;
        }
    }
}
