using RALVALOR.Core.Models.Quadrants;

namespace RALVALOR.Core.Maps.Shapes
{
    /// <summary>
    /// The shape of the whole map and of its quadrants.
    /// </summary>
    public interface IMapShape : IShape
    {
        IShape GetQuadrant(QuadrantId quadrantId);

        /// <summary>
        /// The other quadrant a tile at a quadrant's border touches, if it lies at one.
        /// </summary>
        QuadrantId? GetNeighbouringQuadrant(Position position);
    }
}
