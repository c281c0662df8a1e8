using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Models.Messages.Events
{
    /// <summary>
    /// What an event's texts refer to ({Context.Agent}, {Context.Count}, …), set when it triggers.
    /// </summary>
    public class EventContext
    {
        public QuadrantId? QuadrantId { get; set; }

        public Agent Agent { get; set; }

        public IEnumerable<Agent> Agents { get; set; } = Enumerable.Empty<Agent>();

        public int Count { get; set; }

        /// <summary>
        /// The agent and the agents, each once: the members the event's agents stage shows.
        /// </summary>
        public IList<Agent> AllAgents => Agents.Prepend(Agent).Where(agent => agent != null).Distinct().ToList();
    }
}
