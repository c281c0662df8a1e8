/*
 * Builds trade routes for trade posts and keeps those whose building gets placed, matching each
 * against saved route data by the building's center. Saved entries wait in a list until a kept
 * route claims them, either while loading or when the post is placed later. Unclaimed entries are
 * written back on save so they are not lost.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Persistence;
using UniRx;

namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// The trade posts' routes; a route leads to another unlocked quadrant and trades what the accounts hold. Only a
    /// placed trade post's route is kept, not that of the post shown while placing.
    /// </summary>
    public class TradeRouteService : ITradeRouteService, IPersistentService
    {
        private readonly Balancing _balancing;
        private readonly ICaravanService _caravanService;
        private readonly IQuadrantService _quadrantService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly IAgentService _agentService;
        private readonly List<TradeRoute> _tradeRoutes = new();
        private readonly List<JourneysData.TradeRouteData> _saved = new();

        public TradeRouteService(Balancing balancing, ICaravanService caravanService, IQuadrantService quadrantService,
            IResourceAccountService resourceAccountService, IAgentService agentService, IBuildingService buildingService)
        {
            _agentService = agentService;
            _balancing = balancing;
            _caravanService = caravanService;
            _quadrantService = quadrantService;
            _resourceAccountService = resourceAccountService;
            // Only placed buildings reach Keep, so a route made for a post that is never placed
            // stays out of the list.
            buildingService.OnBuildingPlacedAsObservable().Where(building => building is ITradeRouteBuilding)
                .Subscribe(building => Keep((TradeRoute)((ITradeRouteBuilding)building).TradeRoute));
        }

        public IReadOnlyList<ITradeRoute> TradeRoutes => _tradeRoutes;

        public ITradeRoute CreateTradeRoute(IBuilding building, QuadrantId origin)
        {
            // The id is one more than the number of kept routes, e.g. 3 when two posts are placed.
            var tradeRoute = new TradeRoute(_tradeRoutes.Count + 1, building, origin, _balancing.Caravans.TradePassengerSlots,
                _caravanService,
                () => _quadrantService.UnlockedQuadrants.Select(quadrant => quadrant.Id).Where(id => id != origin).ToList(),
                (quadrantId, resourceType) => (int)_resourceAccountService.GetAccount(quadrantId).Amount(resourceType));
            return tradeRoute;
        }

        public void WriteTo(GameData gameData)
        {
            // Unclaimed saved entries are written as well, so a route whose post is not placed yet
            // survives another save.
            gameData.journeys.tradeRoutes = _tradeRoutes.Select(tradeRoute => tradeRoute.ToData()).Concat(_saved).ToList();
        }

        /// <summary>
        /// A saved route is taken over by its trade post's route, now or once the post stands again.
        /// </summary>
        public void ReadFrom(GameData gameData)
        {
            _saved.AddRange(gameData.journeys.tradeRoutes);
            // Routes kept before loading are restored here; later ones are restored in Keep.
            _tradeRoutes.ForEach(RestoreIfSaved);
        }

        private void Keep(TradeRoute tradeRoute)
        {
            _tradeRoutes.Add(tradeRoute);
            RestoreIfSaved(tradeRoute);
        }

        private void RestoreIfSaved(TradeRoute tradeRoute)
        {
            var saved = _saved.FirstOrDefault(data => tradeRoute.Building.Center == new Position(data.q, data.r));
            if (saved != null)
            {
                // Removing the entry means it restores one route only and is not written again
                // beside that route's own data.
                _saved.Remove(saved);
                tradeRoute.Restore(saved, _agentService);
            }
        }
    }
}
