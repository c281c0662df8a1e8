using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// What the workers of a production building take from the tiles of its area, and where in the area they work.
    /// </summary>
    public interface IProductionSource
    {
        /// <summary>
        /// The place of the area where the worker works: the nearest that holds what the building takes (none when no
        /// place does).
        /// </summary>
        Position WorkPlaceOf(Agent agent, IReadOnlyList<Position> area);

        /// <summary>
        /// The worker works at its place this tick.
        /// </summary>
        void Work(Agent agent);

        /// <summary>
        /// A round of production is done: takes its share from where one of the workers at work works; false when
        /// there is nothing to take.
        /// </summary>
        bool Take(IReadOnlyList<Agent> atWork);
    }
}
