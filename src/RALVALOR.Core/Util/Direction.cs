using UnityEngine;

namespace RALVALOR.Core.Util
{
    /// <summary>
    /// The six neighbours of a tile, clockwise from the upper right one. The second names are the axial ones (along
    /// the map's axes): north is the upper right neighbour, south the lower left one.
    /// </summary>
    public enum Direction
    {
        NE,
        E,
        SE,
        SW,
        W,
        NW,
        North = NE,
        East = E,
        SouthEast = SE,
        South = SW,
        West = W,
        NorthWest = NW
    }

    public static class DirectionExtensions
    {
        /// <summary>
        /// The offset from a tile's center to the corner that follows the side towards the neighbour, clockwise.
        /// </summary>
        public static Vector3 GetNextCorner(this Direction direction)
        {
            return PositionConstants.Corners.All[((int)direction + 1) % 6];
        }
    }
}
