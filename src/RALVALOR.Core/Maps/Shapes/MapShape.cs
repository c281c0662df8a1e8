/*
 * Builds the whole map's shape from laid-out tiles. It keeps each position's quadrant and one
 * Shape per quadrant, and finds the other quadrant that a border tile touches.
 */
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Maps.Shapes
{
    public class MapShape : Shape, IMapShape
    {
        private readonly IReadOnlyDictionary<Position, QuadrantId> _quadrantIds;
        private readonly IReadOnlyDictionary<QuadrantId, IShape> _quadrants;

        /// <summary>
        /// ToDictionary throws if two tiles share a position.
        /// </summary>
        public MapShape(IEnumerable<MapTile> tiles) : this(tiles.ToDictionary(tile => tile.Position, tile => tile.QuadrantId))
        {
        }

        private MapShape(IReadOnlyDictionary<Position, QuadrantId> quadrantIds) : base(quadrantIds.Keys)
        {
            _quadrantIds = quadrantIds;
            // Grouping the positions by quadrant gives each quadrant its own Shape, so each
            // quadrant's center is worked out once, here.
            _quadrants = quadrantIds
                .GroupBy(pair => pair.Value, pair => pair.Key)
                .ToDictionary(group => group.Key, group => (IShape)new Shape(group));
        }

        public IShape GetQuadrant(QuadrantId quadrantId)
        {
            // The indexer throws KeyNotFoundException for a quadrant that has no tiles.
            return _quadrants[quadrantId];
        }

        public QuadrantId? GetNeighbouringQuadrant(Position position)
        {
            // Neighbours off the map are skipped. The first neighbour in another quadrant, in
            // NeighbouringPositions order, is returned, and null means that none differ.
            QuadrantId quadrantId = _quadrantIds[position];
            foreach (Position neighbour in position.NeighbouringPositions)
            {
                if (_quadrantIds.TryGetValue(neighbour, out QuadrantId neighbouringQuadrantId) && neighbouringQuadrantId != quadrantId)
                {
                    return neighbouringQuadrantId;
                }
            }

            return null;
        }
    }
}
