using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Agents;
using RALVALOR.Core.Models.Tiles;

namespace RALVALOR.Core.Models.Buildings.Types
{
    /// <summary>
    /// The tiles of a type in the area (rock, copper ore, ruins), which do not run out: the workers work on the
    /// nearest.
    /// </summary>
    public class TileTypeSource : IProductionSource
    {
        private readonly ITileService _tileService;
        private readonly TileType _type;

        public TileTypeSource(ITileService tileService, TileType type)
        {
            _tileService = tileService;
            _type = type;
        }

        public Position WorkPlaceOf(Agent agent, IReadOnlyList<Position> area)
        {
            return area.Where(position => _tileService.Exists(position) && _tileService.Get(position).Type == _type)
                .OrderBy(position => position.DistanceTo(agent.CurrentPosition)).FirstOrDefault();
        }

        public void Work(Agent agent)
        {
        }

        public bool Take(IReadOnlyList<Agent> atWork)
        {
            return true;
        }
    }
}
