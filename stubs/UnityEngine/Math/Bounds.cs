// Stand-in for the Unity engine: Bounds (axis-aligned box).
using System;
using Newtonsoft.Json;

namespace UnityEngine
{
    [Serializable, JsonObject(MemberSerialization.OptIn)]
    public struct Bounds : IEquatable<Bounds>
    {
        [JsonProperty("m_Center")] private Vector3 _center;
        [JsonProperty("m_Extent")] private Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        /// <summary>
        /// Here center has only a getter, and size has only a getter too, unlike Unity's Bounds,
        /// where both can be set.
        /// </summary>
        public Vector3 center => _center;

        public Vector3 extents
        {
            get => _extents;
            set => _extents = value;
        }

        public Vector3 size => _extents * 2;
        public Vector3 min => _center - _extents;
        public Vector3 max => _center + _extents;

        public bool Intersects(Bounds other)
        {
            Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
            return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
        }

        public Vector3 ClosestPoint(Vector3 point) => Vector3.Min(Vector3.Max(point, min), max);

        public float SqrDistance(Vector3 point) => (ClosestPoint(point) - point).sqrMagnitude;

        public bool Equals(Bounds other) => _center.Equals(other._center) && _extents.Equals(other._extents);
        public override bool Equals(object other) => other is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(_center, _extents);
        public override string ToString() => "Center: " + _center + ", Extents: " + _extents;
    }
}
