using System.Collections.Generic;
using RALVALOR.Core.Models.Buildings;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.TradeRoutes
{
    public interface ITradeRouteService
    {
        IReadOnlyList<ITradeRoute> TradeRoutes { get; }

        /// <summary>
        /// The route of a new trade post in the quadrant.
        /// </summary>
        ITradeRoute CreateTradeRoute(IBuilding building, QuadrantId origin);
    }
}
