/*
 * Holds one curve end: its position and the control point that shapes the curve leaving it. The
 * input-based constructor copies the current positions of both transforms, so it does not see
 * later moves of those transforms.
 */
using System;
using UnityEngine;

namespace QuadeVo.AtoB
{
    [Serializable]
    public class BesierPoint
    {
        public Vector3 Point;
        public Vector3 Tangent;

        public BesierPoint()
        {
        }

        public BesierPoint(Vector3 point, Vector3 tangent)
        {
            Point = point;
            Tangent = tangent;
        }

        public BesierPoint(BesierPointInput point)
        {
            Point = point.Point.position;
            Tangent = point.Tangent.position;
        }
    }
}
