using System;
using System.Collections.Generic;
using System.Linq;
using RALVALOR.Core.Util;
using UnityEngine;
using Random = RALVALOR.Core.Util.Randomness.Random;

namespace RALVALOR.Core
{
    /// <summary>
    /// A tile of the hex map, in axial coordinates: Q counts the tiles along the x axis, R the rows along the z axis.
    /// The tiles are pointy-top; a row is shifted half a tile to the right against the row below it.
    /// </summary>
    public sealed class Position : IEquatable<Position>
    {
        /// <summary>
        /// Distance between the centers of two rows: one and a half corner radii.
        /// </summary>
        private const float RowDistance = 1.5f * PositionConstants.CornerRadius;

        public Position(int q, int r)
        {
            Q = q;
            R = r;
        }

        /// <summary>
        /// The tile at the center of the map.
        /// </summary>
        public static Position Origin { get; } = new(0, 0);

        public int Q { get; }

        public int R { get; }

        public Position Right => new(Q + 1, R);

        public Position Left => new(Q - 1, R);

        public Position UpRight => new(Q, R + 1);

        public Position UpLeft => new(Q - 1, R + 1);

        public Position DownRight => new(Q + 1, R - 1);

        public Position DownLeft => new(Q, R - 1);

        /// <summary>
        /// The six tiles around this one, clockwise from the one to the upper right.
        /// </summary>
        public IReadOnlyList<Position> NeighbouringPositions => new[] { UpRight, Right, DownRight, DownLeft, Left, UpLeft };

        public Position GetNeighbour(Direction direction)
        {
            return direction switch
            {
                Direction.NE => UpRight,
                Direction.E => Right,
                Direction.SE => DownRight,
                Direction.SW => DownLeft,
                Direction.W => Left,
                Direction.NW => UpLeft,
                _ => throw new ArgumentOutOfRangeException(nameof(direction), direction, "is no direction of a tile's side")
            };
        }

        /// <summary>
        /// The ring of tiles exactly so many steps away.
        /// </summary>
        public IEnumerable<Position> AtDistance(int distance)
        {
            return Enumerable.Range(-distance, 2 * distance + 1)
                .SelectMany(q => Enumerable.Range(-distance, 2 * distance + 1).Select(r => new Position(Q + q, R + r)))
                .Where(position => DistanceTo(position) == distance);
        }

        /// <summary>
        /// The tiles at most the radius away, row by row from the top one, each row from the left.
        /// </summary>
        public IEnumerable<Position> Hexagon(int radius)
        {
            for (int r = radius; r >= -radius; r--)
            {
                for (int q = Math.Max(-radius, -r - radius); q <= Math.Min(radius, -r + radius); q++)
                {
                    yield return new Position(Q + q, R + r);
                }
            }
        }

        /// <summary>
        /// The number of steps from tile to neighbouring tile between the two tiles.
        /// </summary>
        public int DistanceTo(Position other)
        {
            int dq = other.Q - Q;
            int dr = other.R - R;
            return (Math.Abs(dq) + Math.Abs(dr) + Math.Abs(dq + dr)) / 2;
        }

        /// <summary>
        /// The tile's center in the world, on the ground (y = 0).
        /// </summary>
        public Vector3 ToVector3()
        {
            return new Vector3(Q + R * 0.5f, 0f, R * RowDistance);
        }

        /// <summary>
        /// The six corners of the tile in the world, clockwise from the top one.
        /// </summary>
        public Vector3[] ToCorners()
        {
            Vector3 center = ToVector3();
            return PositionConstants.Corners.All.Select(corner => center + corner).ToArray();
        }

        /// <summary>
        /// A point of the tile drawn at random (for looks, outside the reproducible state): within the circle that
        /// touches its sides, widened by the offset (narrowed if it is negative).
        /// </summary>
        public Vector3 RandomWithin(float offset)
        {
            float radius = (0.5f + offset) * (float)Math.Sqrt(Random.NonDeterministicRange(0f, 1f));
            float angle = Random.NonDeterministicRange(0f, 2f * (float)Math.PI);
            return ToVector3() + new Vector3(radius * (float)Math.Cos(angle), 0f, radius * (float)Math.Sin(angle));
        }

        /// <summary>
        /// The cell of a pointy-top hexagonal tilemap: its rows are shifted half a tile to the right on odd rows.
        /// </summary>
        public Vector3Int ToTilemapPointyTop()
        {
            return new Vector3Int(Q + (R >> 1), R, 0);
        }

        /// <summary>
        /// The tile that a point of the world lies on (its height does not matter).
        /// </summary>
        internal static Position At(Vector3 point)
        {
            float r = point.z / RowDistance;
            float q = point.x - r * 0.5f;
            float s = -q - r;

            int roundedQ = Mathf.RoundToInt(q);
            int roundedR = Mathf.RoundToInt(r);
            int roundedS = Mathf.RoundToInt(s);

            float dq = Math.Abs(roundedQ - q);
            float dr = Math.Abs(roundedR - r);
            float ds = Math.Abs(roundedS - s);

            // the three rounded cube coordinates must add up to 0: recompute the one that was rounded the most
            if (dq > dr && dq > ds)
            {
                roundedQ = -roundedR - roundedS;
            }
            else if (dr > ds)
            {
                roundedR = -roundedQ - roundedS;
            }

            return new Position(roundedQ, roundedR);
        }

        public bool Equals(Position other)
        {
            return other is not null && Q == other.Q && R == other.R;
        }

        public override bool Equals(object obj)
        {
            return obj is Position other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Q, R);
        }

        public static bool operator ==(Position left, Position right)
        {
            return left is null ? right is null : left.Equals(right);
        }

        public static bool operator !=(Position left, Position right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return $"({Q}, {R})";
        }
    }
}
