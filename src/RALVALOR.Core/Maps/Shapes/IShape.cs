using System.Collections.Generic;

namespace RALVALOR.Core.Maps.Shapes
{
    /// <summary>
    /// A set of tiles of the map.
    /// </summary>
    public interface IShape
    {
        IEnumerable<Position> Positions { get; }
    }

    /// <summary>
    /// The shape of the whole map.
    /// </summary>
    public interface IMapShape : IShape
    {
    }
}
