using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.TradeRoutes
{
    /// <summary>
    /// One trip of a trade route: where to, what goes there, what comes back and who travels along.
    /// </summary>
    public class Trade
    {
        public Trade(QuadrantId destination, TradeResources outboundResources, TradeResources inboundResources, List<Agent> passengers)
        {
            Destination = destination;
            OutboundResources = outboundResources;
            InboundResources = inboundResources;
            Passengers = passengers;
        }

        public QuadrantId Destination { get; private set; }

        public TradeResources OutboundResources { get; }

        public TradeResources InboundResources { get; }

        public List<Agent> Passengers { get; }

        /// <summary>
        /// The trip leads elsewhere; what was to come back from the former destination is dropped.
        /// </summary>
        public void ChangeDestination(QuadrantId destination)
        {
            Destination = destination;
            InboundResources.Clear();
        }

        /// <summary>
        /// The trip as it leaves: the amounts and passengers of now.
        /// </summary>
        public Trade Copy()
        {
            return new Trade(Destination, OutboundResources.Copy(), InboundResources.Copy(), new List<Agent>(Passengers));
        }
    }
}
