using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Tiles;

namespace RALVALOR.Core.Pathfinding
{
    /// <summary>
    /// Finds the quickest way over the tiles: a step from a tile takes the ticks of the tile's movement costs.
    /// </summary>
    public class Pathfinder
    {
        private readonly ITileService _tileService;

        public Pathfinder(ITileService tileService)
        {
            _tileService = tileService;
        }

        /// <summary>
        /// The first step of the quickest way from one tile to another, over the tiles that may be entered (all without
        /// a filter); null if there is none (or no need of one).
        /// </summary>
        public Position NextStep(Position from, Position to, Func<ITile, bool> mayEnter = null)
        {
            if (from == to || !_tileService.Exists(from) || !_tileService.Exists(to))
            {
                return null;
            }

            var ticks = new Dictionary<Position, float> { [from] = 0f };
            var cameFrom = new Dictionary<Position, Position>();
            var open = new PriorityQueue<Position, float>();
            open.Enqueue(from, 0f);
            while (open.TryDequeue(out Position position, out float ticksSoFar))
            {
                if (position == to)
                {
                    while (cameFrom[position] != from)
                    {
                        position = cameFrom[position];
                    }

                    return position;
                }

                if (ticksSoFar > ticks[position])
                {
                    continue;
                }

                ITile tile = _tileService.Get(position);
                float next = ticksSoFar + tile.MovementCosts.MoveAwayFromTicks;
                foreach (ITile neighbour in tile.NeighbouringTilesExclusive
                             .Where(neighbour => mayEnter?.Invoke(neighbour) != false))
                {
                    if (!ticks.TryGetValue(neighbour.Position, out float known) || next < known)
                    {
                        ticks[neighbour.Position] = next;
                        cameFrom[neighbour.Position] = position;
                        open.Enqueue(neighbour.Position, next);
                    }
                }
            }

            return null;
        }
    }
}
