using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tiles.GrowingResources;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The growing resources of the area (trees, mushrooms, poppies, toads, the crops of fields): a worker marks one
    /// where it works, and a round of production takes the one a worker at work marked.
    /// </summary>
    public class HarvestSource : IProductionSource
    {
        private readonly Func<Position, IHarvestableResources> _resourcesAt;

        /// <param name="resourcesAt">The resources at a position, if any grow there.</param>
        public HarvestSource(Func<Position, IHarvestableResources> resourcesAt)
        {
            _resourcesAt = resourcesAt;
        }

        /// <summary>
        /// Where the worker marked one, else the nearest place with one that no one marked.
        /// </summary>
        public Position WorkPlaceOf(Agent agent, IReadOnlyList<Position> area)
        {
            return area.FirstOrDefault(position => _resourcesAt(position)?.IsBeingHarvestedBy(agent.Id) == true) ??
                   area.Where(position => _resourcesAt(position)?.HasAnyResourceToHarvest == true)
                       .OrderBy(position => position.DistanceTo(agent.CurrentPosition)).FirstOrDefault();
        }

        public void Work(Agent agent)
        {
            IHarvestableResources resources = _resourcesAt(agent.CurrentPosition);
            if (!resources.IsBeingHarvestedBy(agent.Id))
            {
                resources.BeginHarvesting(agent.Id, 1);
            }
        }

        public bool Take(IReadOnlyList<Agent> atWork)
        {
            Agent harvester = atWork.FirstOrDefault(agent => _resourcesAt(agent.CurrentPosition)?.IsBeingHarvestedBy(agent.Id) == true);
            if (harvester == null)
            {
                return false;
            }

            _resourcesAt(harvester.CurrentPosition).EndHarvesting(harvester.Id);
            return true;
        }
    }
}
