/*
 * Builds mesh data for the soft edge drawn around a set of grid cells. For each cell it records
 * which of its six neighbours pass a caller-supplied test, matches that neighbour mask against ten
 * hard-coded patterns, and emits triangles plus fading polygons with per-vertex colours. A mask
 * that matches no pattern directly is transformed step by step (ShiftLeft each time, plus Reverse
 * after the sixth try) for up to twelve attempts. The attempt index is passed to GetCorner, so
 * corner numbers inside the pattern code are translated through ToDirection onto the cell's real
 * corners. Results build up in the four public collections, which the caller reads after Calculate
 * returns.
 */
using System;
using System.Collections.Generic;
using RALVALOR.Core;
using RALVALOR.Game.Util;
using RALVALOR.Core.Util;
using RALVALOR.Core.Util.Logging;
using UnityEngine;

namespace RALVALOR.Game.Entities.FogOfWar
{
    /// <summary>
    /// Construct it, call Calculate, then read the four collections; they are never cleared, so
    /// calling Calculate again appends to what is already there.
    /// </summary>
    public class FadingEdgeCalculator
    {
        /// <summary>
        /// Cells to process; held by reference, so Calculate sees the set's contents at the moment
        /// it runs.
        /// </summary>
        private readonly ISet<Position> _positions;
        /// <summary>
        /// Returns true for a neighbour cell the edge should fade into; a cell's six answers form
        /// the mask that picks a pattern.
        /// </summary>
        private readonly Func<Position, bool> _fadeIntoDirectionTest;
        /// <summary>
        /// Full-strength colour for vertices on the inner side of each fade; outer vertices get
        /// Color.clear instead.
        /// </summary>
        private readonly Color _color;
        /// <summary>
        /// Distance the fade reaches outward; partial alphas are also computed by dividing offset
        /// lengths by it.
        /// </summary>
        private readonly float _fadeWidth;
        
        /// <summary>
        /// Triangles of three vertices that fill part of a cell before the fade begins; only the
        /// NE, NE|E, NE|E|SE and NE|SE branches add any.
        /// </summary>
        public List<Vector3[]> ExtensionVertices { get; } = new List<Vector3[]>();
        /// <summary>
        /// Fade polygons of three, four or five vertices, each vertex matched by one entry in
        /// FadeColors.
        /// </summary>
        public List<Vector3[]> FadeVertices { get; } = new List<Vector3[]>();
        /// <summary>
        /// One colour per fade vertex, flattened in the same order as FadeVertices; every branch
        /// adds exactly as many colours as vertices, so the count equals the total vertex count
        /// across FadeVertices.
        /// </summary>
        public List<Color> FadeColors { get; } = new List<Color>();
        /// <summary>
        /// Cells whose mask matched a pattern; cells with no faded neighbour, or whose mask never
        /// matched, are left out.
        /// </summary>
        public ISet<Position> Positions { get; } = new HashSet<Position>();

        /// <summary>
        /// About 0.577; pulls the outer corner of a fade quad along an edge by Tan30 * _fadeWidth.
        /// </summary>
        static readonly float Tan30 = Mathf.Tan(30f * Mathf.Deg2Rad);
        /// <summary>
        /// About 0.866; scales offsets aimed at edge midpoints, which makes it the centre's alpha
        /// in the NE|SE and NE|SW patterns.
        /// </summary>
        static readonly float Cos30 = Mathf.Cos(30f * Mathf.Deg2Rad);

        private static readonly RALVALOR.Core.Util.Logging.Logger Logger = LoggerFactory.GetLogger(typeof(FadingEdgeCalculator));

        /// <summary>
        /// Stores the arguments only; no geometry is built until Calculate runs.
        /// </summary>
        public FadingEdgeCalculator(ISet<Position> positions, Func<Position, bool> fadeIntoDirectionTest, Color color, float fadeWidth)
        {
            _positions = positions;
            _fadeIntoDirectionTest = fadeIntoDirectionTest;
            _color = color;
            _fadeWidth = fadeWidth;
        }

        /// <summary>
        /// For each cell, builds the neighbour mask, skips cells with none set, then tries up to
        /// twelve transformed forms of the mask against the patterns; the first match emits
        /// geometry and ends the attempts for that cell.
        /// </summary>
        public void Calculate()
        {
            foreach (var position in _positions)
            {
                // Dir values are combined with |, so one value holds the whole set of faded
                // neighbours.
                var dirs = Dir.None;
                // Relies on Direction values NE through NW being consecutive, since the loop steps
                // with ++; ToDir throws for any value it does not list.
                for (var direction = Direction.NE; direction <= Direction.NW; direction++)
                {
                    // Neighbours outside _positions are tested too; only the test's answer counts.
                    var neighbour = position.GetNeighbour(direction);
                    if (_fadeIntoDirectionTest(neighbour))
                        dirs |= ToDir(direction);
                }

                // Keeps the untransformed mask for the warning, because dirs is rewritten after
                // every failed attempt.
                var output = dirs;
                // A cell with no faded neighbour produces nothing and is not added to Positions.
                if (dirs == Dir.None) continue;
                // Attempt i tests the mask after i transformations, and GetCorner receives the
                // same i, so corner numbers used in a branch are translated with the matching
                // index.
                for (var i = 0; i < 12; i++)
                {
                    // One faded side: three triangles fan from p7 over corners p3 to p6, then two
                    // quads fade outward from edges p7-p6 and p7-p3.
                    if (dirs == Dir.NE)
                    {
                        Positions.Add(position);
                        // In this branch each p number is one ahead of its corner number, with p1
                        // taken from corner 6; the other branches use pN for corner N.
                        var p2 = GetCorner(1, position, i);
                        var p3 = GetCorner(2, position, i);
                        var p4 = GetCorner(3, position, i);
                        var p5 = GetCorner(4, position, i);
                        var p6 = GetCorner(5, position, i);
                        var p1 = GetCorner(6, position, i);
                        
                        // p7 lies one third of the way from p4 to p6; p4 at (0,0,0) and p6 at
                        // (3,0,0) give p7 at (1,0,0).
                        var p7 = p4 + (p6 - p4) / 3f;
                        ExtensionVertices.Add(new [] {
                            p3, p4, p7
                        });
                        ExtensionVertices.Add(new [] {
                            p4, p5, p7
                        });
                        ExtensionVertices.Add(new [] {
                            p5, p6, p7
                        });
                        // a runs along edge p6→p1 with length _fadeWidth; the quad's outer corner
                        // over p7 is then moved toward p6 by Tan30 * _fadeWidth, 0.577 for a width
                        // of 1.
                        var a = (p1 - p6).normalized * _fadeWidth;
                        FadeVertices.Add(new []{
                            p7, p6, p6 + a, p7 + a - (p7 - p6).normalized * (Tan30 * _fadeWidth)
                        });
                        // The two inner vertices take full colour and the two outer ones are
                        // clear, so colour fades across the quad's width.
                        FadeColors.Add(_color);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        // Same construction on the other side, along edge p3→p2 and moved toward
                        // p3.
                        a = (p2 - p3).normalized * _fadeWidth;
                        FadeVertices.Add(new []{
                            p7, p3, p3 + a, p7 + a - (p7 - p3).normalized * (Tan30 * _fadeWidth)
                        });
                        FadeColors.Add(_color);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        // break leaves the twelve-attempt loop, so the mask transformation and the
                        // warning below are skipped.
                        break;
                    }
                    
                    // Two adjacent faded sides: one triangle p3,p4,p5 and one quad fading from
                    // edge p5-p3 in direction p3→p2.
                    if (dirs == (Dir.NE | Dir.E))
                    {
                        Positions.Add(position);
                        var p2 = GetCorner(2, position, i);
                        var p3 = GetCorner(3, position, i);
                        var p4 = GetCorner(4, position, i);
                        var p5 = GetCorner(5, position, i);
                        
                        ExtensionVertices.Add(new [] {
                            p3, p4, p5
                        });
                        var a = (p2 - p3).normalized * _fadeWidth;
                        FadeVertices.Add(new []{
                            p5, p3, p3 + a, p5 + a
                        });
                        FadeColors.Add(_color);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        break;
                    }
                    // Three adjacent faded sides: one triangle, then two quads that share the
                    // outer vertex c, so the fades from edges p7-p4 and p7-p5 meet without a gap.
                    if (dirs == (Dir.NE | Dir.E | Dir.SE))
                    {
                        Positions.Add(position);
                        var p3 = GetCorner(3, position, i);
                        var p4 = GetCorner(4, position, i);
                        var p5 = GetCorner(5, position, i);
                        var p6 = GetCorner(6, position, i);

                        var p7 = p4 + (p6 - p4) / 3f;
                        ExtensionVertices.Add(new []
                        {
                            p4, p5, p7
                        });
                        var a = (p3 - p4).normalized * _fadeWidth;
                        var b = (p6 - p5).normalized * _fadeWidth;
                        // c is offset by a and pushed away from p4 along p4→p7 by Tan30 *
                        // _fadeWidth.
                        var c = p7 + a + (p7 - p4).normalized * (Tan30 * _fadeWidth);
                        FadeVertices.Add(new []
                        {
                            p7, p4, p4 + a, c
                        });
                        FadeColors.Add(_color);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new []
                        {
                            p7, p5, p5 + b, c
                        });
                        FadeColors.Add(_color);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        break;
                    }
                    // Two faded sides with an unfaded side between them: a triangle p4,p5,p7 and
                    // four polygons meeting at the cell centre vector3, which gets a partial
                    // alpha.
                    if (dirs == (Dir.NE | Dir.SE))
                    {
                        Positions.Add(position);
                        var vector3 = position.ToVector3();
                        var p1 = GetCorner(1, position, i);
                        var p2 = GetCorner(2, position, i);
                        var p3 = GetCorner(3, position, i);
                        var p4 = GetCorner(4, position, i);
                        var p5 = GetCorner(5, position, i);
                        var p6 = GetCorner(6, position, i);

                        var p7 = p4 + (p6 - p4) / 3f;
                        // p8, p9 and p10 are the midpoints of edges p6-p1, p1-p2 and p2-p3.
                        var p8 = p6 + (p1 - p6) * 0.5f;
                        var p9 = p1 + (p2 - p1) * 0.5f;
                        var p10 = p2 + (p3 - p2) * 0.5f;
                        var o5 = (p6 - p5).normalized * _fadeWidth;
                        // o7 and o10 point from the centre toward midpoints p8 and p10 with length
                        // _fadeWidth * Cos30, so col1's ratio is Cos30, about 0.866.
                        var o7 = (p8 - vector3).normalized * (_fadeWidth * Cos30);
                        // o8 runs along p2→p1 with length _fadeWidth minus half the edge length;
                        // o9 is its opposite, so the two middle quads spread both ways from p9.
                        var o8 = (p1 - p2).normalized * (_fadeWidth - (p1 - p2).magnitude * 0.5f);
                        var o9 = -o8;
                        var o10 = (p10 - vector3).normalized * (_fadeWidth * Cos30);
                        var o11 = (p3 - p4).normalized * _fadeWidth;
                        ExtensionVertices.Add(new[] {p4, p5, p7});


                        // Alphas are offset length over _fadeWidth: width 2 and edge length 1 give
                        // o8 a length of 1.5 and col2 a ratio of 0.75.
                        var col1 = _color.WithAlpha(o7.magnitude / _fadeWidth);
                        var col2 = _color.WithAlpha(o8.magnitude / _fadeWidth);
                        // Five-vertex polygon from edge p5-p7 to the centre, fading to clear at
                        // vector3 + o7 and p5 + o5.
                        FadeVertices.Add(new[]{p5, p7, vector3, vector3 + o7, p5 + o5});
                        FadeColors.Add(_color);
                        FadeColors.Add(_color);
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        
                        FadeVertices.Add(new[]{vector3, p9, p9 + o8, vector3 + o7});
                        FadeColors.Add(col1);
                        FadeColors.Add(col2);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        
                        FadeVertices.Add(new[]{vector3, p9, p9 + o9, vector3 + o10});
                        FadeColors.Add(col1);
                        FadeColors.Add(col2);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);

                        FadeVertices.Add(new[]{p4, p7, vector3, vector3 + o10, p4 + o11});
                        FadeColors.Add(_color);
                        FadeColors.Add(_color);
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        break;
                    }
                    // Two opposite faded sides: no extension triangles, just four quads from the
                    // centre to p5 and p2 fading outward.
                    if (dirs == (Dir.NE | Dir.SW))
                    {
                        Positions.Add(position);
                        var vector3 = position.ToVector3();
                        var p1 = GetCorner(1, position, i);
                        var p2 = GetCorner(2, position, i);
                        var p3 = GetCorner(3, position, i);
                        var p4 = GetCorner(4, position, i);
                        var p5 = GetCorner(5, position, i);
                        var p6 = GetCorner(6, position, i);

                        // p7 and p8 are the midpoints of edges p6-p1 and p4-p3; here p7 is a
                        // midpoint, not the one-third point used above.
                        var p7 = p6 + (p1 - p6) * 0.5f;
                        var p8 = p4 + (p3 - p4) * 0.5f;
                        var o5 = (p6 - p5).normalized * _fadeWidth;
                        var o7 = (p7 - vector3).normalized * (_fadeWidth * Cos30);
                        var o8 = (p1 - p2).normalized * _fadeWidth;
                        var o10 = (p3 - p2).normalized * _fadeWidth;
                        var o11 = (p8 - vector3).normalized * (_fadeWidth * Cos30);
                        var o12 = (p4 - p5).normalized * _fadeWidth;
                        // o7 and o11 both have length _fadeWidth * Cos30, so this one ratio serves
                        // as the centre colour in all four quads.
                        var col1 = _color.WithAlpha(o7.magnitude / _fadeWidth);
                        
                        FadeVertices.Add(new[]{vector3, p5, p5 + o5, vector3 + o7});
                        FadeColors.Add(col1);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        
                        FadeVertices.Add(new[]{vector3, p2, p2 + o8, vector3 + o7});
                        FadeColors.Add(col1);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        
                        FadeVertices.Add(new[]{vector3, p2, p2 + o10, vector3 + o11});
                        FadeColors.Add(col1);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);

                        FadeVertices.Add(new[]{vector3, p5, p5 + o12, vector3 + o11});
                        FadeColors.Add(col1);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        break;
                    }
                    // Four adjacent faded sides: two quads on edges through p5 and two triangles
                    // fanning around the centre between them.
                    if (dirs == (Dir.NE | Dir.E | Dir.SE | Dir.SW))
                    {
                        Positions.Add(position);
                        var vector3 = position.ToVector3();
                        var p2 = GetCorner(2, position, i);
                        var p3 = GetCorner(3, position, i);
                        var p4 = GetCorner(4, position, i);
                        var p5 = GetCorner(5, position, i);
                        var p6 = GetCorner(6, position, i);

                        var o5 = (p6 - p5).normalized * _fadeWidth;
                        // o7 lies along p5→p6 with length _fadeWidth minus half the centre-to-p5
                        // distance; o8 and o9 reuse that length toward corners p2 and p3, so the
                        // fan has one radius.
                        var o7 = (p6 - p5).normalized * (_fadeWidth - (p5 - vector3).magnitude * 0.5f);
                        var o8 = (p2 - vector3).normalized * o7.magnitude;
                        var o9 = (p3 - vector3).normalized * o7.magnitude;
                        var o10 = (p4 - p5).normalized * _fadeWidth;
                        // o5 is a unit vector times _fadeWidth, so this ratio is 1.
                        var col1 = _color.WithAlpha(o5.magnitude / _fadeWidth);
                        FadeVertices.Add(new[] { p5, vector3, vector3 + o7, p5 + o5 });
                        FadeColors.Add(_color);
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);

                        // In the fan triangles only the centre is coloured; both outer points are
                        // clear.
                        FadeVertices.Add(new[] { vector3, vector3 + o7, vector3 + o8 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, vector3 + o8, vector3 + o9 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);

                        FadeVertices.Add(new[] { p5, vector3, vector3 + o9, p5 + o10 });
                        FadeColors.Add(_color);
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);

                        break;
                    }
                    // All six sides faded: six triangles fan round the centre, each reaching
                    // toward two neighbouring corners.
                    if (dirs == (Dir.NE | Dir.E | Dir.SE | Dir.SW| Dir.W | Dir.NW))
                    {
                        Positions.Add(position);
                        var vector3 = position.ToVector3();
                        var p1 = GetCorner(1, position, i);
                        var p2 = GetCorner(2, position, i);
                        var p3 = GetCorner(3, position, i);
                        var p4 = GetCorner(4, position, i);
                        var p5 = GetCorner(5, position, i);
                        var p6 = GetCorner(6, position, i);

                        // Fan radius is _fadeWidth minus half the centre-to-corner distance:
                        // distance 1 and width 2 give radius 1.5 and a col1 ratio of 0.75.
                        var o5 = (p1 - vector3).normalized * (_fadeWidth - (vector3 - p1).magnitude * 0.5f);
                        var o7 = (p2 - vector3).normalized * o5.magnitude;
                        var o8 = (p3 - vector3).normalized * o5.magnitude;
                        var o9 = (p4 - vector3).normalized * o5.magnitude;
                        var o10 = (p5 - vector3).normalized * o5.magnitude;
                        var o11 = (p6 - vector3).normalized * o5.magnitude;
                        var col1 = _color.WithAlpha(o5.magnitude / _fadeWidth);
                        FadeVertices.Add(new[] { vector3, vector3 + o5, vector3 + o7 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, vector3 + o7, vector3 + o8 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, vector3 + o8, vector3 + o9 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, vector3 + o9, vector3 + o10 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, vector3 + o10, vector3 + o11 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        // The last triangle closes the fan back to o5.
                        FadeVertices.Add(new[] { vector3, vector3 + o11, vector3 + o5 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);

                        break;
                    }
                    // Five faded sides: a band from p7 through the centre, plus three fan
                    // triangles toward corners p2, p3 and p4.
                    if (dirs == (Dir.NE | Dir.E | Dir.SE | Dir.SW | Dir.W))
                    {
                        Positions.Add(position);
                        var vector3 = position.ToVector3();
                        var p2 = GetCorner(2, position, i);
                        var p3 = GetCorner(3, position, i);
                        var p4 = GetCorner(4, position, i);
                        var p5 = GetCorner(5, position, i);
                        var p6 = GetCorner(6, position, i);

                        // p7 is the midpoint of edge p5-p6.
                        var p7 = p5 + (p6 - p5) * 0.5f;

                        // Radius is _fadeWidth minus the half-edge length p7-p6, applied along
                        // p7→p6; o9 points the other way, toward p5.
                        var o5 = (p6 - p7).normalized * (_fadeWidth - (p6 - p7).magnitude);
                        var o6 = (p2 - vector3).normalized * o5.magnitude;
                        var o7 = (p3 - vector3).normalized * o5.magnitude;
                        var o8 = (p4 - vector3).normalized * o5.magnitude;
                        var o9 = -o5;

                        var col1 = _color.WithAlpha(o5.magnitude / _fadeWidth);
                        var col2 = _color.WithAlpha(o5.magnitude / _fadeWidth);
                        FadeVertices.Add(new[] { p7, vector3, vector3 + o5, p7 + o5 });
                        FadeColors.Add(col1);
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, vector3 + o5, vector3 + o6 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, vector3 + o6, vector3 + o7 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, vector3 + o7, vector3 + o8 });
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { p7, vector3, vector3 + o9, p7 + o9 });
                        FadeColors.Add(col1);
                        FadeColors.Add(col2);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);

                        break;
                    }
                    // Faded sides NE, E and SW in the pattern's frame: four quads meeting at the
                    // centre, two built on p5 and two on midpoint p7.
                    if (dirs == (Dir.NE | Dir.E | Dir.SW))
                    {
                        Positions.Add(position);
                        var vector3 = position.ToVector3();
                        var p2 = GetCorner(2, position, i);
                        var p3 = GetCorner(3, position, i);
                        var p4 = GetCorner(4, position, i);
                        var p5 = GetCorner(5, position, i);
                        var p6 = GetCorner(6, position, i);

                        var p7 = p2 + (p3 - p2) * 0.5f;
                        var p8 = p3 + (p4 - p3) * 0.5f;

                        var o5 = (p6 - p5).normalized * _fadeWidth;
                        var o6 = (p6 - p5).normalized * (_fadeWidth - (p5 - vector3).magnitude * 0.5f);
                        var o7 = -o6;
                        // o8 points at midpoint p8 with length _fadeWidth * Cos30.
                        var o8 = (p8 - vector3).normalized * (_fadeWidth * Cos30);
                        var o9 = (p4 - p5).normalized * _fadeWidth;
                        
                        var col1 = _color.WithAlpha(o6.magnitude / _fadeWidth);
                        FadeVertices.Add(new[] { vector3, p5, p5 + o5, vector3 + o6 });
                        FadeColors.Add(col1);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, p7, p7 + o6, vector3 + o6 });
                        FadeColors.Add(col1);
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, p7, p7 + o7, vector3 + o8 } );
                        FadeColors.Add(col1);
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { vector3, p5, p5 + o9, vector3 + o8 } );
                        FadeColors.Add(col1);
                        FadeColors.Add(_color);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        break;
                    }
                    // Two pairs of adjacent faded sides: a band between midpoints p8 and p9, faded
                    // to clear on both sides by o7 and its opposite o8; no vertex sits at the cell
                    // centre.
                    if (dirs == (Dir.NE | Dir.E | Dir.SW | Dir.W))
                    {
                        Positions.Add(position);
                        var vector3 = position.ToVector3();
                        var p1 = GetCorner(1, position, i);
                        var p2 = GetCorner(2, position, i);
                        var p3 = GetCorner(3, position, i);
                        var p5 = GetCorner(5, position, i);
                        var p6 = GetCorner(6, position, i);
                        var p8 = p5 + (p6 - p5) * 0.5f;
                        var p9 = p3 + (p2 - p3) * 0.5f;

                        var o7 = (p6 - p5).normalized * (_fadeWidth - (vector3 - p1).magnitude * 0.5f);
                        var o8 = -o7;
                        var col1 = _color.WithAlpha(o7.magnitude / _fadeWidth);
                        FadeVertices.Add(new[] { p8, p9, p9 + o7, p8 + o7 });
                        FadeColors.Add(col1);
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        FadeVertices.Add(new[] { p8, p9, p9 + o8, p8 + o8 });
                        FadeColors.Add(col1);
                        FadeColors.Add(col1);
                        FadeColors.Add(Color.clear);
                        FadeColors.Add(Color.clear);
                        break;
                    }
                    // No pattern matched, so the mask is transformed for the next attempt; at i ==
                    // 5 it is also reversed, so attempts 6 to 11 test the reversed series.
                    dirs = dirs.ShiftLeft(1);
                    if (i == 5)
                        dirs = dirs.Reverse();
                    // Reached only when all twelve attempts fail; the cell then produces no
                    // geometry and is not added to Positions.
                    if (i == 11)
                        Logger.LogWarning($"Could not handle pattern {output}");
                }
            }
        }

        /// <summary>
        /// Turns a corner number 1 to 6 in the pattern's frame into a world point: picks the
        /// matching Dir, translates it through ToDirection with the attempt index, and adds
        /// GetNextCorner's offset for that direction to the cell's position. Any other number
        /// throws.
        /// </summary>
        private static Vector3 GetCorner(int corner, Position position, int shift)
        {
            Dir dir;
            switch (corner)
            {
                case 1:
                    dir = Dir.NE;
                    break;
                case 2:
                    dir = Dir.E;
                    break;
                case 3:
                    dir = Dir.SE;
                    break;
                case 4:
                    dir = Dir.SW;
                    break;
                case 5:
                    dir = Dir.W;
                    break;
                case 6:
                    dir = Dir.NW;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(corner), corner, null);
            }

            return position.ToVector3() + ToDirection(dir, shift).GetNextCorner();
        }

        /// <summary>
        /// Maps each Direction to its Dir flag one to one; any other value throws.
        /// </summary>
        private static Dir ToDir(Direction direction)
        {
            switch (direction)
            {
                case Direction.NE:
                    return Dir.NE;
                case Direction.E:
                    return Dir.E;
                case Direction.SE:
                    return Dir.SE;
                case Direction.SW:
                    return Dir.SW;
                case Direction.W:
                    return Dir.W;
                case Direction.NW:
                    return Dir.NW;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }
        }
        
        /// <summary>
        /// Turns a single Dir flag from the pattern's frame into a Direction for attempt index
        /// shift: ShiftRight(shift), and for shift 6 and above also Reverse followed by
        /// ShiftLeft(1).
        /// </summary>
        private static Direction ToDirection(Dir dir, int shift)
        {
            dir = dir.ShiftRight(shift);
            if (shift >= 6)
            {
                dir = dir.Reverse();
                dir = dir.ShiftLeft(1);
            }
            // A result that is not exactly one of the six flags, such as None or a combination,
            // throws.
            switch (dir)
            {
                case Dir.NE:
                    return Direction.NE;
                case Dir.E:
                    return Direction.E;
                case Dir.SE:
                    return Direction.SE;
                case Dir.SW:
                    return Direction.SW;
                case Dir.W:
                    return Direction.W;
                case Dir.NW:
                    return Direction.NW;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dir), dir, null);
            }
        }
    }
}
