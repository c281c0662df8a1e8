// Stand-in for Unity (UnityEngine.Mesh, MeshFilter): plain holders of the mesh data, see README.md.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = Array.Empty<Vector3>();
        private int[] _triangles = Array.Empty<int>();
        private Vector2[] _uv = Array.Empty<Vector2>();
        private Color[] _colors = Array.Empty<Color>();

        public IndexFormat indexFormat { get; set; } = IndexFormat.UInt16;

        public int vertexCount => _vertices.Length;

        // Unity's array properties hand out and take copies.
        public Vector3[] vertices
        {
            get => (Vector3[])_vertices.Clone();
            set => _vertices = value == null ? Array.Empty<Vector3>() : (Vector3[])value.Clone();
        }

        public int[] triangles
        {
            get => (int[])_triangles.Clone();
            set
            {
                // Only the index range is checked here, while Unity also refuses, with an error, a
                // list whose length is not a multiple of 3.
                int[] indices = value ?? Array.Empty<int>();
                foreach (int index in indices)
                {
                    if (index < 0 || index >= _vertices.Length)
                    {
                        Debug.LogError("Mesh.triangles is out of bounds. The supplied triangle list refers to a vertex that does not exist.");
                        return;
                    }
                }
                _triangles = (int[])indices.Clone();
            }
        }

        public Vector2[] uv
        {
            get => (Vector2[])_uv.Clone();
            set => _uv = CheckedPerVertex(value, "uv");
        }

        public Color[] colors
        {
            get => (Color[])_colors.Clone();
            set => _colors = CheckedPerVertex(value, "colors");
        }

        public void SetColors(Color[] inColors) => colors = inColors;
        public void SetColors(List<Color> inColors) => colors = inColors?.ToArray();

        public void Clear()
        {
            _vertices = Array.Empty<Vector3>();
            _triangles = Array.Empty<int>();
            _uv = Array.Empty<Vector2>();
            _colors = Array.Empty<Color>();
        }

        // Normals and bounds are only used for drawing, which does not happen here.
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }

        private T[] CheckedPerVertex<T>(T[] value, string what)
        {
            if (value == null || value.Length == 0)
            {
                return Array.Empty<T>();
            }
            if (value.Length != _vertices.Length)
            {
                Debug.LogError($"Mesh.{what} is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return what == "uv" ? (T[])(object)_uv : (T[])(object)_colors;
            }
            return (T[])value.Clone();
        }
    }

    public sealed class MeshFilter : Component
    {
        /// <summary>
        /// Returns just what was set, even null, while Unity's getter copies the shared mesh on
        /// first use or creates one if none is assigned.
        /// </summary>
        public Mesh mesh { get; set; }
    }
}
