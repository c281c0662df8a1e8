using System;
using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Caravan;

namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// The caravan of a trip of a trade route.
    /// </summary>
    public interface ITradeCaravan : ICaravan
    {
        ITradeRoute TradeRoute { get; }

        /// <summary>
        /// The passengers on board, now and on each change.
        /// </summary>
        IObservable<IReadOnlyList<Agent>> OnAgentsChangedAsObservable();

        /// <summary>
        /// The trip it makes, now and on each change.
        /// </summary>
        IObservable<Trade> OnCurrentTradeChangedAsObservable();
    }
}
