// Stand-in for the Unity engine: colliders (world bounds from the transform) and rigidbodies
// (state only: forces change the velocity, nothing moves them).
namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>
        /// Enabled is fixed at true here; Unity lets it be set to switch the collider off.
        /// </summary>
        public bool enabled { get; } = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// Center cannot be set here, unlike Unity.
        /// </summary>
        public Vector3 center { get; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => Geometry.WorldBounds(transform, center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; }
        public float radius { get; } = 0.5f;

        public override Bounds bounds
        {
            get
            {
                var scale = Geometry.LossyScale(transform);
                var worldCenter = transform.position + transform.rotation * Vector3.Scale(center, scale);
                var factor = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(worldCenter, Vector3.one * (radius * 2 * factor));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; } = 1;
        public RigidbodyConstraints2D constraints { get; set; }

        public void AddForce(Vector2 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0
    }
}
