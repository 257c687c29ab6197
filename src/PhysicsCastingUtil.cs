/*
 * Runs Unity overlap queries shaped as boxes, spheres, capsules or cones, and draws matching
 * gizmos. Cast is the main entry: it moves the origin forward along the rotation by the data's
 * cast distance, drops it to y = 0 and dispatches on PhysicsCastData.Type to a public shape query.
 * ConeCast narrows a sphere overlap by angle, and FindNearestCollisionFreeCapsuleCast probes rings
 * of capsule overlaps around a point. A layerMask of -1 selects the overloads without a mask.
 * DrawGizmos mirrors Cast's placement.
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.MideRel.Utils.Physics;
using UnityEngine;

public static class PhysicsCastingUtil
{
    /// <summary>
    /// Eight offsets in the XZ plane, clockwise seen from above, starting at left. Diagonals are
    /// not normalised, so a diagonal step at ring i moves about 1.41 * i units.
    /// </summary>
    private static readonly Vector3[] DirectionMap =
    {
        Vector3.left,
        Vector3.left + Vector3.forward,
        Vector3.forward,
        Vector3.right + Vector3.forward,
        Vector3.right,
        Vector3.right + Vector3.back,
        Vector3.back,
        Vector3.left + Vector3.back
    }; 
    
    /// <summary>
    /// size is the footprint: x is width, y is depth along local Z, and height is fixed at 1. Size
    /// (2, 4) gives half extents (1, 0.5, 2).
    /// </summary>
    public static Collider[] BoxCast(Vector3 center, Quaternion rotation, Vector2 size, int layerMask = -1)
    {
        return layerMask == -1 ? 
            Physics.OverlapBox(center, new Vector3(size.x, 1, size.y) * 0.5f, rotation) : 
            Physics.OverlapBox(center, new Vector3(size.x, 1, size.y) * 0.5f, rotation, layerMask);
    }
    
    /// <summary>
    /// Strips each RaycastHit down to its collider; a null or empty hit list gives a new empty
    /// array.
    /// </summary>
    private static Collider[] ClientBoxCast(Vector3 center, Quaternion rotation, Vector2 size, int layerMask = -1)
    {
        var colliders = layerMask == -1 ? 
            Physics.BoxCastAll(center, new Vector3(size.x, 1, size.y) * 0.5f, Vector3.forward, rotation, 0) : 
            Physics.BoxCastAll(center, new Vector3(size.x, 1, size.y) * 0.5f, Vector3.forward, rotation, 0, layerMask);
        if (colliders == null ||colliders.Length == 0)
        {
            return new Collider[0];
        }

        var rawColliders = new Collider[colliders.Length];
        for (var i = 0; i < colliders.Length; i++)
        {
            rawColliders[i] = colliders[i].collider;
        }

        return rawColliders;
    }
    
    /// <summary>
    /// Same hit-to-collider conversion as ClientBoxCast, for a sphere.
    /// </summary>
    private static Collider[] ClientSphereCast(Vector3 center, float radius, int layerMask = -1)
    {
        var colliders = layerMask == -1 ? Physics.SphereCastAll(center, radius, Vector3.forward, 0) : 
            Physics.SphereCastAll(center, radius, Vector3.forward, 0, layerMask);

        if (colliders == null ||colliders.Length == 0)
        {
            return new Collider[0];
        }

        var rawColliders = new Collider[colliders.Length];
        for (var i = 0; i < colliders.Length; i++)
        {
            rawColliders[i] = colliders[i].collider;
        }

        return rawColliders;
    }

    private static Collider[] ClientCapsuleCast(Vector3 point1, Vector3 point2, float radius, int layerMask = -1)
    {
        var colliders = layerMask == -1 ? Physics.CapsuleCastAll(point1, point2, radius, Vector3.forward, 0) : 
            Physics.CapsuleCastAll(point1, point2, radius, Vector3.forward, 0, layerMask);

        if (colliders == null ||colliders.Length == 0)
        {
            return new Collider[0];
        }

        var rawColliders = new Collider[colliders.Length];
        for (var i = 0; i < colliders.Length; i++)
        {
            rawColliders[i] = colliders[i].collider;
        }

        return rawColliders;
    }

    public static Collider[] SphereCast(Vector3 center, float radius, int layerMask = -1)
    {
        return layerMask == -1 ? Physics.OverlapSphere(center, radius) : Physics.OverlapSphere(center, radius, layerMask);
    }
    
    /// <summary>
    /// point1 and point2 are the centres of the end spheres, height apart on world Y whatever the
    /// cast rotation, so the capsule spans height + 2 * radius; height 2 and radius 0.5 cover 1.5
    /// below to 1.5 above center.
    /// </summary>
    public static Collider[] CapsuleCast(Vector3 center, float height, float radius, int layerMask = -1)
    {
        var point1 = center + height * 0.5f * Vector3.down;
        var point2 = center + height * 0.5f * Vector3.up;
        return layerMask == -1 ? Physics.OverlapCapsule(point1, point2, radius) : Physics.OverlapCapsule(point1, point2, radius, layerMask);
    }

    /// <summary>
    /// Returns null when the sphere finds nothing, but an empty array when colliders exist and none
    /// pass the angle test.
    /// </summary>
    public static Collider[] ConeCast(Vector3 origin, Quaternion rotation, float range, float angle, int layerMask = -1)
    {
        var colliders = SphereCast(origin, range, layerMask);
        if (colliders == null || colliders.Length == 0)
        {
            return null;
        }
        
        // The dot-product threshold is the cosine of the angle. For example, 45 gives about 0.71,
        // and 90 gives 0, which is a full half-space.
        var minDot = (float)Math.Cos(angle * Mathf.Deg2Rad);
        var originForward = rotation * Vector3.forward;
        var list = new List<Collider>();
        for (var i = 0; i < colliders.Length; i++)
        {
            var collider = colliders[i];
            // Uses the collider's transform position, so a collider that overlaps the sphere but
            // whose pivot lies outside the angle is dropped; a pivot exactly at origin normalises
            // to zero, giving dot 0, which passes only when angle is 90 or more.
            var direction = (collider.transform.position - origin).normalized;
            if(Vector3.Dot(originForward, direction) >= minDot)
            {
                list.Add(collider);
            }
        }

        return list.ToArray();
    }
    
    public static Collider[] Cast(Vector3 origin, Quaternion rotation, PhysicsCastData physicsCastData, int layerMask = -1)
    {
        origin = origin + rotation * Vector3.forward * physicsCastData.CastDistanceFromOrigin;
        // Every shape is tested from ground height; the incoming y is discarded.
        origin.y = 0;
        switch (physicsCastData.Type)
        {
            case PhysicsCastType.Box:
                // Moving forward by half the depth puts the box's near face at the shifted origin.
                // Facing +Z from (0, 2, 0) with CastDistanceFromOrigin 1 and BoxSize (2, 4), the
                // origin becomes (0, 0, 1) and the box centre (0, 0, 3), spanning z 1 to 5.
                origin = origin +
                             rotation * Vector3.forward * physicsCastData.BoxSize.y * 0.5f;
                return BoxCast(origin, rotation, physicsCastData.BoxSize, layerMask);

            case PhysicsCastType.Cone:
                return ConeCast(origin, rotation, physicsCastData.ConeRange, physicsCastData.ConeAngle, layerMask);
            
            case PhysicsCastType.Sphere:
                return SphereCast(origin, physicsCastData.SphereRadius, layerMask);
            
            case PhysicsCastType.Capsule:
                return CapsuleCast(origin, physicsCastData.CapsuleHeight, physicsCastData.CapsuleRadius, layerMask);
            
            default:
                // Any Type value without a case throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Tests origin first, then rings at distance 1 to maxRounds in the eight DirectionMap
    /// directions, returning the first capsule with no overlaps; maxRounds 2 means at most 17
    /// tests. With no free spot, or maxRounds below 1, it logs a warning and returns the original
    /// origin.
    /// </summary>
    public static Vector3 FindNearestCollisionFreeCapsuleCast(Vector3 origin, float height, float radius, int maxRounds, int layerMask)
    {
        if (CapsuleCast(origin, height, radius, layerMask).Length == 0)
        {
            return origin;
        }

        for (var i = 1; i <= maxRounds; i++)
        {
            foreach (var direction in DirectionMap)
            {
                var newOrigin = origin + direction * i;
                if (CapsuleCast(newOrigin, height, radius, layerMask).Length == 0)
                {
                    return newOrigin;
                }
            }
        }
        
        Debug.LogWarningFormat("FindNearestCollisionFreeCapsuleCast failed to find after {0} rounds.", maxRounds);
        return origin;
    }
    
    public static void DrawGizmos(Vector3 origin, Quaternion rotation, PhysicsCastData physicsCastData, Color color)
    {
        origin = origin + rotation * Vector3.forward * physicsCastData.CastDistanceFromOrigin;
        switch (physicsCastData.Type)
        {
            case PhysicsCastType.Box:
                origin = origin +
                         rotation * Vector3.forward * physicsCastData.BoxSize.y * 0.5f;
                // The gizmo matrix carries the box's position and rotation, so the cube is drawn
                // at local zero and rotated with the cast.
                Gizmos.matrix = Matrix4x4.TRS(origin, rotation, Vector3.one);
                DrawBoxGizmos(Vector3.zero, physicsCastData.BoxSize, color);
                break;
            case PhysicsCastType.Cone:
                DrawConeGizmos(origin, rotation, physicsCastData.ConeRange, physicsCastData.ConeAngle);
                break;
            case PhysicsCastType.Sphere:
                DrawSphereGizmos(origin, physicsCastData.SphereRadius, color);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public static void DrawConeGizmos(Vector3 origin, Quaternion rotation, float range, float angle)
    {
        var forward = rotation * Vector3.forward;
        // The drawn rays are plus and minus angle degrees from forward, as ConeCast's dot
        // threshold accepts.
        var leftLimitQuaternion = Quaternion.AngleAxis(-angle, Vector3.up);
        var rightLimitQuaternion = Quaternion.AngleAxis(angle, Vector3.up);
        var leftLimitRotation = leftLimitQuaternion * forward;
        var rightLimitRotation = rightLimitQuaternion * forward;
        
        Gizmos.DrawRay(origin, leftLimitRotation * range);
        Gizmos.DrawRay(origin, rightLimitRotation * range);
        // The range sphere uses a fixed translucent green rather than a caller colour.
        DrawSphereGizmos(origin, range, new Color(0, 1, 0, 0.3f));
    }
    
    public static void DrawBoxGizmos(Vector3 center, Vector2 size, Color color)
    {
        Gizmos.color = color;
        Gizmos.DrawCube(center, new Vector3(size.x, 1, size.y));
    }
    
    public static void DrawSphereGizmos(Vector3 center, float radius, Color color)
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(center, radius);
    }
}
