/*
 * Holds a set of positions and takes as its center the position at, or nearest to, the average of
 * their vectors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Maps.Shapes
{
    public class Shape : IShape
    {
        private readonly HashSet<Position> _positions;

        public Shape(IEnumerable<Position> positions)
        {
            _positions = new HashSet<Position>(positions);
            Vector3 middle = _positions.Aggregate(Vector3.zero, (sum, position) => sum + position.ToVector3()) / _positions.Count;
            Position center = Position.At(middle);
            // If the rounded middle is not in the set, as with a ring, the closest position is
            // used; on a tie, set order decides.
            Center = _positions.Contains(center) ? center : _positions.OrderBy(position => position.DistanceTo(center)).First();
        }

        public IReadOnlyCollection<Position> Positions => _positions;

        public Position Center { get; }
    }
}
