/*
 * Triangulates a simple polygon by ear clipping. It finds the winding from the signed area, then
 * keeps cutting off a corner whose triangle turns the same way as the polygon and holds no other
 * remaining point, until three points are left; these form the last triangle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RALVALOR.Core.Util
{
    /// <summary>
    /// Splits a simple polygon into triangles (ear clipping).
    /// </summary>
    public static class Triangulator
    {
        /// <summary>
        /// The triangles of the polygon as indices into its points, three a triangle, each wound like the polygon.
        /// </summary>
        public static int[] Triangulate(Vector2[] points)
        {
            var triangles = new List<int>();
            if (points.Length < 3)
            {
                return triangles.ToArray();
            }

            // A positive area means counter-clockwise with y up; the ear test needs the winding to
            // tell convex corners from reflex ones.
            bool counterClockwise = SignedArea(points) > 0;
            var remaining = new List<int>();
            for (int i = 0; i < points.Length; i++)
            {
                remaining.Add(i);
            }

            // Each pass cuts at most one ear, so n points need n - 3 passes; the guard ends the
            // loop after 2n passes when passes find no ear.
            int guard = 2 * points.Length;
            while (remaining.Count > 3 && guard-- > 0)
            {
                for (int i = 0; i < remaining.Count; i++)
                {
                    // Adding Count before the modulo keeps the index from going negative when i is
                    // 0.
                    int previous = remaining[(i + remaining.Count - 1) % remaining.Count];
                    int current = remaining[i];
                    int next = remaining[(i + 1) % remaining.Count];
                    if (!IsEar(points, remaining, previous, current, next, counterClockwise))
                    {
                        continue;
                    }

                    triangles.Add(previous);
                    triangles.Add(current);
                    triangles.Add(next);
                    remaining.RemoveAt(i);
                    break;
                }
            }

            if (remaining.Count == 3)
            {
                // For the square (0,0), (1,0), (1,1), (0,1) the area is 1, so counter-clockwise;
                // corner 0 is an ear, giving 3, 0, 1, and the last three give 1, 2, 3. If the
                // guard ran out with more than three points left, only the triangles cut so far
                // are returned.
                triangles.AddRange(remaining);
            }

            return triangles.ToArray();
        }

        private static bool IsEar(Vector2[] points, List<int> remaining, int previous, int current, int next, bool counterClockwise)
        {
            float cross = Cross(points[previous], points[current], points[next]);
            // A zero cross product, a corner on a straight line, is never an ear.
            if (counterClockwise ? cross <= 0 : cross >= 0)
            {
                return false;
            }

            foreach (int other in remaining)
            {
                if (other != previous && other != current && other != next &&
                    IsInTriangle(points[other], points[previous], points[current], points[next]))
                {
                    return false;
                }
            }

            return true;
        }

        private static float SignedArea(Vector2[] points)
        {
            float area = 0;
            for (int i = 0; i < points.Length; i++)
            {
                Vector2 a = points[i];
                Vector2 b = points[(i + 1) % points.Length];
                area += a.x * b.y - b.x * a.y;
            }

            return area / 2;
        }

        private static float Cross(Vector2 a, Vector2 b, Vector2 c)
        {
            return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
        }

        private static bool IsInTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
        {
            float d1 = Cross(a, b, p);
            float d2 = Cross(b, c, p);
            float d3 = Cross(c, a, p);
            bool hasNegative = d1 < 0 || d2 < 0 || d3 < 0;
            bool hasPositive = d1 > 0 || d2 > 0 || d3 > 0;
            // A point on an edge gives a zero term, counts as inside, and so keeps the corner from
            // being an ear.
            return !(hasNegative && hasPositive);
        }
    }
}
