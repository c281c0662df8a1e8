using System.Collections.Generic;
using System.Linq;

namespace RALVALOR.Core
{
    public static class PositionsExtensions
    {
        /// <summary>
        /// The positions at most the radius away from the given ones, without the given ones.
        /// </summary>
        public static ISet<Position> ExpandExclusive(this IEnumerable<Position> positions, int radius)
        {
            var inner = new HashSet<Position>(positions);
            var expanded = new HashSet<Position>();
            ISet<Position> ring = inner;
            for (var step = 0; step < radius; step++)
            {
                ring = ring.SelectMany(position => position.NeighbouringPositions)
                    .Where(position => !inner.Contains(position) && expanded.Add(position))
                    .ToHashSet();
            }

            return expanded;
        }
    }
}
