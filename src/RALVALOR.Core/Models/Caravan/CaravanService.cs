/*
 * Builds caravans and reacts to their status changes. Creation fills the cargo, plans a
 * tile-by-tile way, sends the members away through the agent service and registers the caravan; a
 * subscription made at that moment unloads the caravan and settles its members, then either turns
 * it back or destroys it. DoTick drops destroyed caravans and advances the rest. Saving writes
 * only outpost caravans, and loading rebuilds them from their saved position and cargo without
 * drawing on any account. Both kinds of caravan take ids from one shared counter that starts at 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Balancings;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Maps;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Pathfinding;
using RALVALOR.Core.Persistence;
using RALVALOR.Core.Time;
using UniRx;

namespace RALVALOR.Core.Models.Caravan
{
    /// <summary>
    /// The caravans on their way: they take their cargo and members from a quadrant's centre (a trade post) to
    /// another quadrant's centre, one tile after the other.
    /// </summary>
    public class CaravanService : ICaravanService, ITimeDependent, IPersistentService
    {
        private readonly CaravansBalancing _balancing;
        private readonly IMapShapeService _mapShapeService;
        private readonly IResourceAccountService _resourceAccountService;
        private readonly IAgentService _agentService;
        private readonly IQuadrantService _quadrantService;
        private readonly List<CaravanBase> _caravans = new();
        private readonly Subject<ICaravan> _caravanCreated = new();
        private int _nextId = 1;

        public CaravanService(Balancing balancing, IMapShapeService mapShapeService, IResourceAccountService resourceAccountService,
            IAgentService agentService, IQuadrantService quadrantService)
        {
            _balancing = balancing.Caravans;
            _mapShapeService = mapShapeService;
            _resourceAccountService = resourceAccountService;
            _agentService = agentService;
            _quadrantService = quadrantService;
        }

        public int OutpostCaravanCapacity => _balancing.OutpostCaravanCapacity;

        public IReadOnlyList<ICaravan> Caravans => _caravans;

        /// <summary>
        /// On arrival the members settle in the destination, the resources go to its account and the outpost is set up.
        /// </summary>
        public IOutpostCaravan CreateOutpostCaravan(QuadrantId origin, QuadrantId destination, IReadOnlyList<Agent> agents, Resources resources)
        {
            // The cargo is drawn from the origin quadrant's account as far as it holds each
            // amount, so it may be less than the requested resources.
            return SendOutpostCaravan(CenterOf(origin), destination, agents, Load(new ResourceStorage(), origin, resources));
        }

        public TradeCaravan CreateTradeCaravan(ITradeRoute tradeRoute, Trade trade, JourneysData.CaravanData savedTrip = null)
        {
            var home = tradeRoute.Building.Center;
            // A saved trip resumes at its saved position, with the way planned again from there,
            // and keeps its saved cargo instead of loading from the account.
            var start = savedTrip == null ? home : new Position(savedTrip.q, savedTrip.r);
            bool returning = savedTrip?.returning ?? false;
            var caravan = new TradeCaravan(_nextId++, tradeRoute, trade, start, FindWay(start, returning ? home : CenterOf(trade.Destination)),
                savedTrip == null
                    ? Load(new ResourceStorage(), tradeRoute.Origin, trade.OutboundResources.ToResources())
                    : Stored(savedTrip.cargo),
                returning);
            // On arrival the caravan is emptied before the inbound amounts are loaded, so the
            // outbound cargo never travels home; any status other than Departed or Arrived, such
            // as Returned, empties the caravan into the route's origin account and ends it.
            caravan.OnStatusChangedAsObservable().Subscribe(change =>
            {
                if (change.Status == CaravanStatus.Arrived)
                {
                    Unload(caravan, trade.Destination);
                    // Settles the trade's passengers at the caravan's position before the caravan
                    // drops them off.
                    Settle(trade.Passengers, trade.Destination, caravan.CurrentPosition);
                    caravan.DropOffPassengers();
                    Load(caravan.ResourceStorage, trade.Destination, trade.InboundResources.ToResources());
                    caravan.TurnBack(FindWay(caravan.CurrentPosition, home));
                }
                else if (change.Status != CaravanStatus.Departed)
                {
                    Unload(caravan, tradeRoute.Origin);
                    caravan.Destroy();
                }
            });
            Add(caravan, trade.Passengers);
            return caravan;
        }

        public void DoTick(Tick tick)
        {
            // Caravans destroyed during a tick stay in the list until the start of the next one.
            _caravans.RemoveAll(caravan => caravan.IsDestroyed);
            // Ticks a copy of the list, so a caravan added while ticking is first ticked on the
            // next tick.
            foreach (var caravan in _caravans.ToList())
            {
                caravan.DoTick();
            }
        }

        /// <summary>
        /// The outpost caravans on their way (a trade caravan is saved with its route).
        /// </summary>
        public void WriteTo(GameData gameData)
        {
            // Destroyed outpost caravans are left out; trade caravans are never written here.
            gameData.journeys.outpostCaravans = _caravans.OfType<OutpostCaravan>().Where(caravan => !caravan.IsDestroyed)
                .Select(caravan => ToData(caravan, caravan.Agents)).ToList();
        }

        public void ReadFrom(GameData gameData)
        {
            foreach (var caravan in gameData.journeys.outpostCaravans)
            {
                // The agents are looked up by their saved ids and sent away again through Add, and
                // their cargo is rebuilt with Stored, so no account is charged a second time.
                SendOutpostCaravan(new Position(caravan.q, caravan.r), caravan.destination,
                    JourneysData.FindAgents(_agentService, caravan.agentIds).ToList(), Stored(caravan.cargo));
            }
        }

        public static JourneysData.CaravanData ToData(CaravanBase caravan, IEnumerable<Agent> agents)
        {
            return new JourneysData.CaravanData
            {
                q = caravan.CurrentPosition.Q,
                r = caravan.CurrentPosition.R,
                destination = caravan.Destination,
                returning = caravan.IsHeadingBack,
                cargo = JourneysData.ToResources(caravan.ResourceStorage),
                agentIds = agents.Select(agent => agent.Id).ToList()
            };
        }

        public IObservable<ICaravan> OnCaravanCreatedAsObservable()
        {
            return _caravanCreated;
        }

        private IOutpostCaravan SendOutpostCaravan(Position start, QuadrantId destination, IReadOnlyList<Agent> agents, IResourceStorage cargo)
        {
            var caravan = new OutpostCaravan(_nextId++, destination, start, FindWay(start, CenterOf(destination)), cargo, agents.ToList());
            // On arrival the cargo goes to the destination account, the members reappear at the
            // caravan's position, the destination quadrant is unlocked and the caravan is
            // destroyed.
            caravan.OnStatusChangedAsObservable().Where(change => change.Status == CaravanStatus.Arrived).Subscribe(_ =>
            {
                Unload(caravan, destination);
                Settle(caravan.Agents, destination, caravan.CurrentPosition);
                _quadrantService.GetQuadrant(destination).Unlock();
                caravan.Destroy();
            });
            Add(caravan, agents);
            return caravan;
        }

        /// <summary>
        /// Every caravan passes through here, so its members leave the agent service before
        /// listeners of the creation stream hear of it.
        /// </summary>
        private void Add(CaravanBase caravan, IEnumerable<Agent> agents)
        {
            foreach (var agent in agents)
            {
                _agentService.SendAway(agent);
            }

            _caravans.Add(caravan);
            _caravanCreated.OnNext(caravan);
        }

        private Position CenterOf(QuadrantId quadrantId)
        {
            return _mapShapeService.Shape.GetQuadrant(quadrantId).Center;
        }

        /// <summary>
        /// The plainest way over the map's positions: each step to the neighbouring tile nearest to the end.
        /// </summary>
        private IReadOnlyList<Movement> FindWay(Position from, Position to)
        {
            var way = new List<Movement>();
            // Greedy walk: each step goes to the neighbour nearest to the end, and a tie goes to
            // whichever comes first in NeighbouringPositions; a start equal to the end gives an
            // empty way.
            while (from != to)
            {
                var next = from.NeighbouringPositions.OrderBy(neighbour => neighbour.DistanceTo(to)).First();
                // Each step gets TicksPerTile from the balancing, so with the default of 4 a
                // three-tile way becomes three movements of 4 ticks each.
                way.Add(new Movement(from, next, _balancing.TicksPerTile));
                from = next;
            }

            return way;
        }

        /// <summary>
        /// Takes the amounts, as far as the quadrant's account holds them, into the storage.
        /// </summary>
        private IResourceStorage Load(IResourceStorage storage, QuadrantId quadrantId, Resources resources)
        {
            var account = _resourceAccountService.GetAccount(quadrantId);
            foreach (var entry in resources)
            {
                // RemoveUpTo caps each amount: asking for 10 of a resource when the account holds
                // 6 moves 6 into the storage and leaves 0 in the account.
                storage.Add(entry.Type, account.RemoveUpTo(entry.Type, entry.Amount));
            }

            return storage;
        }

        private static IResourceStorage Stored(Resources resources)
        {
            var storage = new ResourceStorage();
            storage.Add(resources);
            return storage;
        }

        private void Unload(ICaravan caravan, QuadrantId quadrantId)
        {
            // The cargo is snapshotted first, so exactly what is removed from the storage is added
            // to the quadrant's account.
            var cargo = JourneysData.ToResources(caravan.ResourceStorage);
            caravan.ResourceStorage.Remove(cargo);
            _resourceAccountService.GetAccount(quadrantId).Add(cargo);
        }

        private void Settle(IEnumerable<Agent> agents, QuadrantId quadrantId, Position position)
        {
            // Iterates over a copy of the agents, because settling changes each agent's quadrant
            // and makes it reappear.
            foreach (var agent in agents.ToList())
            {
                agent.QuadrantId = quadrantId;
                _agentService.Reappear(agent, position);
            }
        }
    }
}
