using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Messages.Events
{
    /// <summary>
    /// What the events of a chain share: the quadrant and the members the chain is about, set by the first event
    /// that names them.
    /// </summary>
    public class EventChainContext
    {
        public QuadrantId? Quadrant { get; set; }

        public Agent Agent { get; set; }

        public IEnumerable<Agent> Agents { get; set; } = Enumerable.Empty<Agent>();
    }
}
