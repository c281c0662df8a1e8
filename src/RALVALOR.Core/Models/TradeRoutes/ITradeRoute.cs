using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// The trips of a trade post's caravan between its quadrant and another one.
    /// </summary>
    public interface ITradeRoute
    {
        int Id { get; }

        /// <summary>
        /// The trade post.
        /// </summary>
        IBuilding Building { get; }

        QuadrantId Origin { get; }

        TradeRouteStatus Status { get; }

        /// <summary>
        /// The trip the player sets up; each caravan leaves with a copy of it.
        /// </summary>
        Trade NextTrade { get; }

        IReadOnlyList<Agent> Passengers { get; }

        int NumberOfPassengerSlots { get; }

        bool CanStart { get; }

        bool CanChangeQuadrant { get; }

        void NextQuadrant();

        void PreviousQuadrant();

        /// <summary>
        /// Takes the member along, in place of the other one if given.
        /// </summary>
        void AddPassenger(Agent agent, Agent agentToReplace);

        void RemovePassenger(Agent agent);

        void StartRoute();

        /// <summary>
        /// No new trip starts; a caravan on its way finishes its trip.
        /// </summary>
        void StopRoute();

        /// <summary>
        /// Now, then on each change.
        /// </summary>
        IObservable<ITradeRoute> OnChangedAsObservable();
    }
}
