// Stand-in for Unity (UnityEngine.Matrix4x4): a plain value type (column-vector convention), see README.md.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m10, m20;
        public float m01, m11, m21;
        public float m02, m12, m22;
        public float m03, m13, m23, m33;

        /// <summary>
        /// Internal here, unlike Unity, where Matrix4x4.identity is public.
        /// </summary>
        internal static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

        // Translation * Rotation * Scale.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 r = q * Vector3.right * s.x;
            Vector3 u = q * Vector3.up * s.y;
            Vector3 f = q * Vector3.forward * s.z;
            return new Matrix4x4
            {
                m00 = r.x, m10 = r.y, m20 = r.z,
                m01 = u.x, m11 = u.y, m21 = u.z,
                m02 = f.x, m12 = f.y, m22 = f.z,
                m03 = pos.x, m13 = pos.y, m23 = pos.z,
                m33 = 1f,
            };
        }
    }
}
