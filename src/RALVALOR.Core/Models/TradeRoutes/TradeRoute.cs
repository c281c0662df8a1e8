/*
 * Runs one trade route. The player sets up NextTrade (destination, outbound and inbound amounts,
 * passengers), and starting the route sends a caravan with a copy of it. When that caravan reports
 * Returned, the route drops it and, if still started, sends the next trip from the current setup,
 * so stopping only ends the cycle after the trip underway. Each change to setup, status or caravan
 * pushes the route to subscribers, and ToData and Restore carry the setup and any trip underway
 * through a save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Caravan;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Util;
using UniRx;

namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// While started, a caravan takes the outbound amounts and the passengers to the destination, brings the inbound
    /// amounts back, and the next trip starts.
    /// </summary>
    public class TradeRoute : ITradeRoute
    {
        private readonly ICaravanService _caravanService;
        private readonly Func<IReadOnlyList<QuadrantId>> _destinations;
        /// <summary>
        /// Called with a quadrant and a resource: the origin's account limits outbound amounts and
        /// the destination's account limits inbound ones.
        /// </summary>
        private readonly Func<QuadrantId, ResourceType, int> _available;
        private readonly Subject<ITradeRoute> _changed = new();

        /// <param name="destinations">The quadrants the route can lead to.</param>
        /// <param name="available">How much of a resource a quadrant's account holds.</param>
        public TradeRoute(int id, IBuilding building, QuadrantId origin, int numberOfPassengerSlots, ICaravanService caravanService,
            Func<IReadOnlyList<QuadrantId>> destinations, Func<QuadrantId, ResourceType, int> available)
        {
            Id = id;
            Building = building;
            Origin = origin;
            NumberOfPassengerSlots = numberOfPassengerSlots;
            _caravanService = caravanService;
            _destinations = destinations;
            _available = available;
            // With no other unlocked quadrant the destination falls back to the origin, which
            // keeps CanStart false.
            NextTrade = CreateTrade(destinations().DefaultIfEmpty(origin).First(), new List<Agent>());
        }

        public int Id { get; }

        public IBuilding Building { get; }

        public QuadrantId Origin { get; }

        public TradeRouteStatus Status { get; private set; } = TradeRouteStatus.Stopped;

        public Trade NextTrade { get; private set; }

        /// <summary>
        /// The caravan of the trip underway, if any.
        /// </summary>
        public TradeCaravan Caravan { get; private set; }

        public IReadOnlyList<Agent> Passengers => NextTrade.Passengers;

        public int NumberOfPassengerSlots { get; }

        /// <summary>
        /// A trip needs a destination other than the origin and something to do: amounts out,
        /// amounts back or at least one passenger.
        /// </summary>
        public bool CanStart => Status == TradeRouteStatus.Stopped && NextTrade.Destination != Origin &&
                                (NextTrade.OutboundResources.HasAny || NextTrade.InboundResources.HasAny || Passengers.Count > 0);

        /// <summary>
        /// True only while stopped and while some destination differs from the current one, so with
        /// one other unlocked quadrant that is already chosen it is false.
        /// </summary>
        public bool CanChangeQuadrant => Status == TradeRouteStatus.Stopped && _destinations().Any(destination => destination != NextTrade.Destination);

        public void NextQuadrant()
        {
            ChangeQuadrant(1);
        }

        public void PreviousQuadrant()
        {
            ChangeQuadrant(-1);
        }

        public void AddPassenger(Agent agent, Agent agentToReplace)
        {
            // Removing the replaced agent first frees its slot, so a swap works even when every
            // slot is taken.
            if (agentToReplace != null)
            {
                NextTrade.Passengers.Remove(agentToReplace);
            }

            // A full route or an agent already aboard leaves the list as it is, but subscribers
            // are still told.
            if (Passengers.Count < NumberOfPassengerSlots && !Passengers.Contains(agent))
            {
                NextTrade.Passengers.Add(agent);
            }

            _changed.OnNext(this);
        }

        public void RemovePassenger(Agent agent)
        {
            NextTrade.Passengers.Remove(agent);
            _changed.OnNext(this);
        }

        public void StartRoute()
        {
            if (!CanStart)
            {
                return;
            }

            Status = TradeRouteStatus.Started;
            // A caravan still out from before a stop sends the next trip itself when it returns,
            // so none is sent here.
            if (Caravan == null)
            {
                SendNextTrade();
            }

            _changed.OnNext(this);
        }

        public void StopRoute()
        {
            // The trip underway keeps going; its return then sends no further trip.
            Status = TradeRouteStatus.Stopped;
            _changed.OnNext(this);
        }

        public JourneysData.TradeRouteData ToData()
        {
            // The building's center keys the route, and the service matches on it when loading;
            // with no trip underway an empty caravan record is written.
            return new JourneysData.TradeRouteData
            {
                q = Building.Center.Q,
                r = Building.Center.R,
                status = Status,
                destination = NextTrade.Destination,
                outbound = NextTrade.OutboundResources.ToResources(),
                inbound = NextTrade.InboundResources.ToResources(),
                passengerIds = Passengers.Select(agent => agent.Id).ToList(),
                tripUnderway = Caravan != null,
                trip = Caravan == null ? new JourneysData.CaravanData() : CaravanService.ToData(Caravan, Caravan.Agents)
            };
        }

        /// <summary>
        /// Takes over the setup, status and trip underway of a saved run; the trip takes the inbound amounts set up.
        /// </summary>
        public void Restore(JourneysData.TradeRouteData data, IAgentService agentService)
        {
            // Restored amounts go in through Add, so they are not clamped to what the accounts
            // hold now.
            NextTrade = CreateTrade(data.destination, JourneysData.FindAgents(agentService, data.passengerIds).ToList());
            Fill(NextTrade.OutboundResources, data.outbound);
            Fill(NextTrade.InboundResources, data.inbound);
            Status = data.status;
            if (data.tripUnderway)
            {
                // The trip underway is rebuilt from the saved caravan's destination and agents and
                // gets the saved trip data.
                var trade = CreateTrade(data.trip.destination, JourneysData.FindAgents(agentService, data.trip.agentIds).ToList());
                Fill(trade.InboundResources, data.inbound);
                SendCaravan(trade, data.trip);
            }

            _changed.OnNext(this);
        }

        public IObservable<ITradeRoute> OnChangedAsObservable()
        {
            return _changed.StartWith(this);
        }

        private Trade CreateTrade(QuadrantId destination, List<Agent> passengers)
        {
            // Assigned in two steps so the inbound lambda can capture the variable; it reads
            // trade.Destination on each call, so the inbound limit follows later destination
            // changes.
            Trade trade = null;
            trade = new Trade(
                destination,
                new TradeResources(resourceType => _available(Origin, resourceType)),
                new TradeResources(resourceType => _available(trade.Destination, resourceType)),
                passengers);
            return trade;
        }

        private void ChangeQuadrant(int offset)
        {
            if (!CanChangeQuadrant)
            {
                return;
            }

            // Steps offset places from the current destination in the destination list, which is
            // rebuilt from the delegate on each call.
            NextTrade.ChangeDestination(_destinations().ToList().AtOffset(NextTrade.Destination, offset));
            _changed.OnNext(this);
        }

        private void SendNextTrade()
        {
            var trade = NextTrade.Copy();
            // The trip leaves with the copy taken above; after the clear, the next trip needs
            // passengers added again.
            NextTrade.Passengers.Clear();
            SendCaravan(trade);
        }

        private void SendCaravan(Trade trade, JourneysData.CaravanData savedTrip = null)
        {
            Caravan = _caravanService.CreateTradeCaravan(this, trade, savedTrip);
            // Each trip gets its own subscription; on Returned the caravan is dropped, and a
            // started route sends the next trip at once.
            Caravan.OnStatusChangedAsObservable()
                .Where(change => change.Status == CaravanStatus.Returned)
                .Subscribe(_ =>
                {
                    Caravan = null;
                    if (Status == TradeRouteStatus.Started)
                    {
                        SendNextTrade();
                    }
                });
            _changed.OnNext(this);
        }

        private static void Fill(TradeResources tradeResources, Resources resources)
        {
            foreach (var entry in resources)
            {
                tradeResources.Add(entry.Type, (int)entry.Amount);
            }
        }
    }
}
