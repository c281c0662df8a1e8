using System.Linq;
using UnityEngine;

namespace RALVALOR.Core.Util
{
    /// <summary>
    /// Measures of the hex tiles of the map, which lies on the XZ plane.
    /// </summary>
    public static class PositionConstants
    {
        /// <summary>
        /// Distance from a tile's center to its corners; a tile is one unit wide from side to side.
        /// </summary>
        public const float CornerRadius = 0.57735026f;

        /// <summary>
        /// Sprites that stand upright are stretched by this, so that they look upright under the tilted camera.
        /// </summary>
        public static Vector3 PerspectiveEnlargement => new(1f, 1.41421356f, 1f);

        /// <summary>
        /// Sprites that lie flat are stretched by this, so that they keep their shape under the tilted camera.
        /// </summary>
        public static Vector3 PerspectiveEnlargementFlat => new(1f, 1f, 1.41421356f);

        /// <summary>
        /// How far a step along the camera's view goes in z for each unit it goes in y. The camera looks down at
        /// 45 degrees (which is also why the sprites are enlarged by the square root of 2), so both are alike.
        /// </summary>
        public const float ZyRatio = 1f;

        /// <summary>
        /// The width of a tile in the tilemaps' grid: the map's tiles are one unit wide.
        /// </summary>
        public const float ScaleDeviation = 1f;

        /// <summary>
        /// Turns what stands in the world to face the camera, which looks down at 45 degrees.
        /// </summary>
        public static Quaternion OrthogonalToCamera => Quaternion.Euler(45f, 0f, 0f);

        public static class Corners
        {
            /// <summary>
            /// The six corners of a pointy-top tile around its center, clockwise from the top one.
            /// </summary>
            public static readonly Vector3[] All = Enumerable.Range(0, 6)
                .Select(i => (90f - 60f * i) * Mathf.Deg2Rad)
                .Select(angle => new Vector3(Mathf.Cos(angle) * CornerRadius, 0f, Mathf.Sin(angle) * CornerRadius))
                .ToArray();

            /// <summary>
            /// The top corner of a tile: the one at the far side of the tile as the camera sees it.
            /// </summary>
            public static Vector3 Up => All[0];
        }
    }

    public static class PositionExtensions
    {
        /// <summary>
        /// The quad of a tile's border along the side that starts at the given corner: between the inner and the
        /// outer border, as fractions of the corner radius.
        /// </summary>
        public static Vector3[] CalculateBorderVertices2D(int corner, float innerBorder, float outerBorder)
        {
            Vector3 from = PositionConstants.Corners.All[corner];
            Vector3 to = PositionConstants.Corners.All[(corner + 1) % 6];
            return new[] { from * outerBorder, to * outerBorder, to * innerBorder, from * innerBorder };
        }
    }
}
