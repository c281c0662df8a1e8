using System.Collections.Generic;

namespace RALVALOR.Core.Maps.Shapes
{
    /// <summary>
    /// A set of tiles of the map.
    /// </summary>
    public interface IShape
    {
        IReadOnlyCollection<Position> Positions { get; }

        /// <summary>
        /// The tile of the shape nearest to its middle.
        /// </summary>
        Position Center { get; }
    }
}
