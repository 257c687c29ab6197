// Stand-in for the Unity engine: 3D physics queries over the world bounds (axis-aligned boxes) of
// the enabled colliders on active objects, and RaycastHit. No simulation runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        private const float MaxCastDistance = 100000f;

        private static readonly bool[,] _ignored = new bool[32, 32];

        /// <summary>
        /// Nothing in this class writes the table, so this is always false; in Unity,
        /// Physics.IgnoreLayerCollision can mark a pair of layers to be ignored.
        /// </summary>
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => _ignored[layer1, layer2];

        private static IEnumerable<Collider> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        // As in Unity, a ray does not hit a collider it starts inside.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            BoxCastAll(ray.origin, Vector3.zero, ray.direction, Quaternion.identity, maxDistance, layerMask)
                .Where(h => h.distance > 0).ToArray();

        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // A box swept against a box is a ray against the box grown by the swept box's extents.
            var extents = Geometry.RotatedExtents(orientation, halfExtents);
            var dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var collider in Colliders(layerMask))
            {
                var bounds = collider.bounds;
                bounds.extents += extents;
                var distance = Geometry.RayEnter(bounds, center, dir, maxDistance);
                if (distance >= 0)
                {
                    // The normal is always the reverse of the cast direction here; Unity reports
                    // the normal of the surface that was hit.
                    hits.Add(RaycastHit.Of(collider, distance == 0 ? Vector3.zero : center + dir * distance, distance, -dir));
                }
            }
            return hits.ToArray();
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CapsuleCastAll(origin, origin, radius, direction, maxDistance, layerMask);

        public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction,
            float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            // An infinite cast is cut to MaxCastDistance here so that the searches in Geometry
            // have a finite range; Unity's casts accept any distance, including Mathf.Infinity.
            var length = Math.Min(maxDistance, MaxCastDistance);
            var hits = new List<RaycastHit>();
            foreach (var collider in Colliders(layerMask))
            {
                var bounds = collider.bounds;
                var distance = Geometry.FirstContact(
                    t => Geometry.SegmentSqrDistance(bounds, point1 + dir * t, point2 + dir * t), radius * radius, length);
                if (distance >= 0)
                {
                    // The hit point is the point of the bounds nearest the capsule's midpoint at
                    // contact, not the exact contact point that Unity reports.
                    var point = distance == 0 ? Vector3.zero : bounds.ClosestPoint((point1 + point2) * 0.5f + dir * distance);
                    hits.Add(RaycastHit.Of(collider, point, distance, -dir));
                }
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            OverlapCapsule(position, position, radius, layerMask);

        public static Collider[] OverlapCapsule(Vector3 point0, Vector3 point1, float radius, int layerMask = AllLayers) =>
            Colliders(layerMask).Where(c => Geometry.SegmentSqrDistance(c.bounds, point0, point1) <= radius * radius).ToArray();

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            var box = new Bounds(center, Geometry.RotatedExtents(orientation, halfExtents) * 2);
            return Colliders(layerMask).Where(c => c.bounds.Intersects(box)).ToArray();
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; private set; }
        public Rigidbody rigidbody => collider == null ? null : collider.attachedRigidbody;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider == null ? null : collider.transform;

        internal static RaycastHit Of(Collider collider, Vector3 point, float distance, Vector3 normal) =>
            new RaycastHit { collider = collider, point = point, distance = distance, normal = normal };
    }

    internal static class Geometry
    {
        // Half extents of the axis-aligned box around a box of the given half extents turned by rotation.
        public static Vector3 RotatedExtents(Quaternion rotation, Vector3 halfExtents)
        {
            var x = rotation * new Vector3(halfExtents.x, 0, 0);
            var y = rotation * new Vector3(0, halfExtents.y, 0);
            var z = rotation * new Vector3(0, 0, halfExtents.z);
            return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y),
                Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
        }

        /// <summary>
        /// Multiplies the local scales of the parents and leaves rotation out; Unity's
        /// Transform.lossyScale takes parent rotations into account, so the two differ when a
        /// rotated parent has uneven scale.
        /// </summary>
        public static Vector3 LossyScale(Transform transform)
        {
            var scale = transform.localScale;
            for (var parent = transform.parent; parent != null; parent = parent.parent)
            {
                scale = Vector3.Scale(scale, parent.localScale);
            }
            return scale;
        }

        // World axis-aligned bounds of a local box (center, size) under the transform.
        public static Bounds WorldBounds(Transform transform, Vector3 center, Vector3 size)
        {
            var scale = LossyScale(transform);
            var rotation = transform.rotation;
            var worldCenter = transform.position + rotation * Vector3.Scale(center, scale);
            var halfSize = Vector3.Scale(size, scale) * 0.5f;
            return new Bounds(worldCenter, RotatedExtents(rotation, new Vector3(Math.Abs(halfSize.x), Math.Abs(halfSize.y), Math.Abs(halfSize.z))) * 2);
        }

        // Distance along the ray where it enters the box (0 when it starts inside), -1 on a miss.
        public static float RayEnter(Bounds bounds, Vector3 origin, Vector3 dir, float maxDistance)
        {
            float enter = 0, exit = maxDistance;
            Vector3 min = bounds.min, max = bounds.max;
            for (var i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                    {
                        return -1;
                    }
                    continue;
                }
                var t1 = (min[i] - origin[i]) / dir[i];
                var t2 = (max[i] - origin[i]) / dir[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : -1;
        }

        // Squared distance from the segment a-b to the box; convex along the segment, so a ternary search finds it.
        public static float SegmentSqrDistance(Bounds bounds, Vector3 a, Vector3 b)
        {
            if ((b - a).sqrMagnitude < 1e-12f)
            {
                return bounds.SqrDistance(a);
            }
            var t = Minimum(s => bounds.SqrDistance(Vector3.LerpUnclamped(a, b, s)), 1);
            return bounds.SqrDistance(Vector3.LerpUnclamped(a, b, t));
        }

        // First t in [0, length] where the convex f(t) falls to r2 or below, -1 if it never does.
        public static float FirstContact(Func<float, float> f, float r2, float length)
        {
            if (f(0) <= r2)
            {
                return 0;
            }
            if (length <= 0)
            {
                return -1;
            }
            var lowest = Minimum(f, length);
            if (f(lowest) > r2)
            {
                return -1;
            }
            float lo = 0, hi = lowest;
            for (var i = 0; i < 50; i++)
            {
                var mid = (lo + hi) * 0.5f;
                if (f(mid) <= r2) hi = mid;
                else lo = mid;
            }
            return hi;
        }

        private static float Minimum(Func<float, float> f, float length)
        {
            float lo = 0, hi = length;
            for (var i = 0; i < 60; i++)
            {
                var m1 = lo + (hi - lo) / 3;
                var m2 = hi - (hi - lo) / 3;
                if (f(m1) <= f(m2)) hi = m2;
                else lo = m1;
            }
            return (lo + hi) * 0.5f;
        }
    }
}
