using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.TradeRoutes;
using RALVALOR.Core.Pathfinding;
using UniRx;

namespace RALVALOR.Core.Models.Caravan
{
    public class CaravanService : ICaravanService
    {
        private readonly List<CaravanBase> _caravans = new();
        private readonly Subject<ICaravan> _caravanCreated = new();
        private int _nextId = 1;

        /// <summary>
        /// The cart takes three members.
        /// </summary>
        public int OutpostCaravanCapacity => 3;

        public IReadOnlyList<ICaravan> Caravans => _caravans;

        public IOutpostCaravan CreateOutpostCaravan(QuadrantId origin, QuadrantId destination, IReadOnlyList<Agent> agents, Resources resources)
        {
            var caravan = new OutpostCaravan(_nextId++, destination, FindWay(origin, destination), Load(origin, resources), agents.ToList());
            caravan.OnStatusChangedAsObservable()
                .Where(change => change.Status == CaravanStatus.Arrived)
                .Subscribe(_ =>
                {
                    Deliver(caravan);
                    caravan.Destroy();
                });
            Add(caravan);
            return caravan;
        }

        public TradeCaravan CreateTradeCaravan(ITradeRoute tradeRoute, Trade trade)
        {
            var cargo = new Resources();
            foreach (var pair in trade.OutboundResources.Resources)
            {
                cargo = cargo.With(pair.Key, pair.Value);
            }

            var caravan = new TradeCaravan(_nextId++, tradeRoute, trade, FindWay(tradeRoute.Origin, trade.Destination), Load(tradeRoute.Origin, cargo));
            Add(caravan);
            return caravan;
        }

        public void DoTick()
        {
            _caravans.RemoveAll(caravan => caravan.IsDestroyed);
            foreach (var caravan in _caravans.ToList())
            {
                caravan.DoTick();
            }
        }

        public IObservable<ICaravan> OnCaravanCreatedAsObservable()
        {
            return _caravanCreated;
        }

        private void Add(CaravanBase caravan)
        {
            _caravans.Add(caravan);
            _caravanCreated.OnNext(caravan);
        }

        private static IReadOnlyList<Movement> FindWay(QuadrantId origin, QuadrantId destination)
        {
            throw new NotImplementedException("waits for: the quadrants' positions and the pathfinding between them (issues 10, 11)");
        }

        /// <summary>
        /// Takes the resources from the origin's account into the caravan's storage.
        /// </summary>
        private static IResourceStorage Load(QuadrantId origin, Resources resources)
        {
            throw new NotImplementedException("waits for: IResourceAccountService and a resource storage (issue 12)");
        }

        /// <summary>
        /// The members settle in the destination and the resources go to its account.
        /// </summary>
        private static void Deliver(OutpostCaravan caravan)
        {
            throw new NotImplementedException("waits for: moving members to a quadrant (issue 11) and IResourceAccountService (issue 12)");
        }
    }
}
