using System.Collections.Generic;
using RALVALOR.Core.Models.Agents;

namespace RALVALOR.Core.Models.Caravan
{
    /// <summary>
    /// A caravan that takes members and resources to settle an outpost.
    /// </summary>
    public interface IOutpostCaravan : ICaravan
    {
        IReadOnlyList<Agent> Agents { get; }
    }
}
