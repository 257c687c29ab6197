/*
 * Holds inspector-set dimensions for one physics cast shape on a GameObject and exposes them
 * read-only. ActualRange reduces the shape picked by _type to a single reach value.
 */
using UnityEngine;

namespace Assets.Plugins.MideRel.Utils.Physics
{
    public class PhysicsCastData : MonoBehaviour
    {
        [SerializeField] private PhysicsCastType _type;

        [SerializeField] private float _coneRange;

        [SerializeField] private float _coneAngle;

        [SerializeField] private Vector2 _boxSize;

        [SerializeField] private float _sphereRadius;

        [SerializeField] private float _capsuleRadius;

        [SerializeField] private float _capsuleHeight;

        /// <summary>
        /// This offset is not part of ActualRange; it is only exposed through
        /// CastDistanceFromOrigin.
        /// </summary>
        [SerializeField] private float _castDistanceFromOrigin;

        public float CastDistanceFromOrigin => _castDistanceFromOrigin;

        public PhysicsCastType Type => _type;

        public float ConeRange => _coneRange;

        public float ConeAngle => _coneAngle;

        public Vector2 BoxSize => _boxSize;

        public float SphereRadius => _sphereRadius;

        public float CapsuleRadius => _capsuleRadius;

        public float CapsuleHeight => _capsuleHeight;

        public float ActualRange
        {
            get
            {
                // Box reach is the y of its 2D size, cone reach is its range and sphere reach is
                // its radius; any other type value throws ArgumentOutOfRangeException.
                switch ( Type )
                {
                    case PhysicsCastType.Box:
                        return BoxSize.y;

                    case PhysicsCastType.Cone:
                        return ConeRange;

                    case PhysicsCastType.Sphere:
                        return SphereRadius;

                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
    }
}
