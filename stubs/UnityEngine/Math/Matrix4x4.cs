// Stand-in for the Unity engine: Matrix4x4 (column vectors, as Unity).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only identity and TRS are here; Unity's Matrix4x4 also multiplies matrices, inverts them and
    /// transforms points.
    /// </summary>
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            var r = q * new Vector3(s.x, 0, 0);
            var u = q * new Vector3(0, s.y, 0);
            var f = q * new Vector3(0, 0, s.z);
            return new Matrix4x4
            {
                m00 = r.x, m01 = u.x, m02 = f.x, m03 = pos.x,
                m10 = r.y, m11 = u.y, m12 = f.y, m13 = pos.y,
                m20 = r.z, m21 = u.z, m22 = f.z, m23 = pos.z,
                m33 = 1
            };
        }
    }
}
