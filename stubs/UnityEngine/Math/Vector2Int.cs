// Stand-in for Unity (UnityEngine.Vector2Int): a plain value type, see README.md.
using System;

namespace UnityEngine
{
    public struct Vector2Int : IEquatable<Vector2Int>
    {
        private int m_X;
        private int m_Y;

        public Vector2Int(int x, int y) { m_X = x; m_Y = y; }

        public int x { get => m_X; set => m_X = value; }
        public int y { get => m_Y; set => m_Y = value; }

        public static bool operator ==(Vector2Int a, Vector2Int b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2Int a, Vector2Int b) => !(a == b);
        public static implicit operator Vector2(Vector2Int v) => new Vector2(v.x, v.y);

        public bool Equals(Vector2Int other) => this == other;
        public override bool Equals(object other) => other is Vector2Int v && this == v;
        /// <summary>
        /// Seeded per process, so the hash changes between runs, unlike Unity's fixed field
        /// formula.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(m_X, m_Y);
        public override string ToString() => $"({x}, {y})";
    }
}
