using System.Collections.Generic;

namespace RALVALOR.Core.Models.Tiles
{
    /// <summary>
    /// Tiles that touch each other.
    /// </summary>
    public class TileCluster
    {
        /// <summary>
        /// Keeps the given collection without copying it, so later changes to it show here.
        /// </summary>
        public TileCluster(IReadOnlyCollection<Position> positions)
        {
            Positions = positions;
        }

        public IReadOnlyCollection<Position> Positions { get; }
    }
}
