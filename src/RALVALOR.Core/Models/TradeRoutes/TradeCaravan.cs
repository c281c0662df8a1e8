/*
 * The caravan of one trade trip. It carries the Trade copy it left with, goes to that trip's
 * destination through the base class, and publishes its passenger list until the passengers get
 * off.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Pathfinding;
using UniRx;

namespace RALVALOR.Core.Models.TradeRoutes
{
    public class TradeCaravan : CaravanBase, ITradeCaravan
    {
        /// <summary>
        /// Starts as trade.Passengers itself; Trade.Passengers keeps its agents even after
        /// DropOffPassengers.
        /// </summary>
        private readonly ReactiveProperty<IReadOnlyList<Agent>> _agents;

        public TradeCaravan(int id, ITradeRoute tradeRoute, Trade trade, Position start, IReadOnlyList<Movement> way,
            IResourceStorage resourceStorage, bool headingBack) : base(id, trade.Destination, start, way, resourceStorage, headingBack)
        {
            TradeRoute = tradeRoute;
            Trade = trade;
            _agents = new ReactiveProperty<IReadOnlyList<Agent>>(trade.Passengers);
        }

        public override CaravanType Type => CaravanType.Trade;

        public ITradeRoute TradeRoute { get; }

        public Trade Trade { get; }

        /// <summary>
        /// The passengers on board.
        /// </summary>
        public IReadOnlyList<Agent> Agents => _agents.Value;

        /// <summary>
        /// The passengers get off.
        /// </summary>
        public void DropOffPassengers()
        {
            // The empty array replaces the list, so observers are told that no one is on board.
            _agents.Value = Array.Empty<Agent>();
        }

        public IObservable<IReadOnlyList<Agent>> OnAgentsChangedAsObservable()
        {
            return _agents;
        }

        public IObservable<Trade> OnCurrentTradeChangedAsObservable()
        {
            // Trade never changes after construction, so this emits it once and completes.
            return Observable.Return(Trade);
        }
    }
}
