using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Journeys;
using RALVALOR.Core.Models.Quadrants;
using RALVALOR.Core.Models.ResourceStorages;
using RALVALOR.Core.Models.TradeRoutes;

namespace RALVALOR.Core.Models.Caravan
{
    public interface ICaravanService
    {
        /// <summary>
        /// How many members an outpost caravan takes.
        /// </summary>
        int OutpostCaravanCapacity { get; }

        IReadOnlyList<ICaravan> Caravans { get; }

        /// <summary>
        /// Sends the members and resources from one quadrant to the other, where they stay.
        /// </summary>
        IOutpostCaravan CreateOutpostCaravan(QuadrantId origin, QuadrantId destination, IReadOnlyList<Agent> agents, Resources resources);

        /// <summary>
        /// Sends a caravan on a trip of the trade route: it takes the outbound amounts and the passengers to the
        /// destination, brings the inbound amounts back and unloads them at home. The trip of a saved run goes on
        /// from where it was.
        /// </summary>
        TradeCaravan CreateTradeCaravan(ITradeRoute tradeRoute, Trade trade, JourneysData.CaravanData savedTrip = null);

        IObservable<ICaravan> OnCaravanCreatedAsObservable();
    }
}
