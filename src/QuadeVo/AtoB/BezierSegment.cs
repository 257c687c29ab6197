/*
 * A cubic Bézier curve whose control points are, in order, A's point, A's tangent, B's tangent and
 * B's point; it can be sampled for a position or for a facing direction.
 */
using UnityEngine;

namespace QuadeVo.AtoB
{
    public class BezierSegment
    {
        /// <summary>
        /// EvaluateRotation looks from the curve at progress toward the curve 0.05 further on,
        /// approximating the direction of travel.
        /// </summary>
        private const float PROGRESS_OFFSET = 0.05f;
        private BesierPoint _pointA;
        private BesierPoint _pointB;

        public BesierPoint PointA
        {
            get => _pointA;
        } 
        public BesierPoint PointB
        {
            get => _pointB;
        } 
        
        public BezierSegment()
        {
            
        }

        public BezierSegment(BesierPoint pointA, BesierPoint pointB)
        {
            this._pointA = pointA;
            this._pointB = pointB;
        }

        public BezierSegment(Vector3 pointA, Vector3 tangentA, Vector3 pointB, Vector3 tangentB)
        {
            this._pointA = new BesierPoint(pointA, tangentA);
            this._pointB = new BesierPoint(pointB, tangentB);
        }

        public Quaternion EvaluateRotation(float progress)
        {
            return Quaternion.LookRotation( EvaluatePosition(progress + PROGRESS_OFFSET) - EvaluatePosition(progress));
        }

        /// <summary>
        /// Uses repeated linear interpolation; at progress 0.5 the four control points weigh 1/8,
        /// 3/8, 3/8 and 1/8. LerpUnclamped lets progress outside 0 to 1 extrapolate past the ends,
        /// so EvaluateRotation at progress 1 samples 1.05.
        /// </summary>
        public Vector3 EvaluatePosition(float progress)
        {
            var locationA1 = Vector3.LerpUnclamped(_pointA.Point, this._pointA.Tangent, progress);
            var locationA2 = Vector3.LerpUnclamped(_pointA.Tangent, _pointB.Tangent, progress);
            var locationA3 = Vector3.LerpUnclamped(_pointB.Tangent, _pointB.Point, progress);
            var locationAB1 = Vector3.LerpUnclamped(locationA1, locationA2, progress);
            var locationAB2 = Vector3.LerpUnclamped(locationA2, locationA3, progress);

            return Vector3.LerpUnclamped(locationAB1, locationAB2, progress);
        }
    }
}
