/*
 * Converts between 2D vectors and the XZ plane, clamps components from above, and encodes
 * directions as signed whole-degree yaw shorts. ShortExtensions decodes those shorts.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class Vector2Extensions
    {
        public static Vector3 ToVector3(this Vector2 vector2)
        {
            // Maps x to x and y to z, with height 0.
            return new Vector3(vector2.x, 0, vector2.y);
        }

        public static Vector2 ClampValues(this Vector2 vector2, float max)
        {
            // Caps each component from above only. For example, (3, -5) with max 2 gives (2, -5).
            return new Vector2(Mathf.Min(vector2.x, max), Mathf.Min(vector2.y, max));
        }

        public static Vector2 ToVector2(this Vector3 vector3)
        {
            return new Vector2(vector3.x, vector3.z);
        }

        public static short AsShortAngle(this Vector3 directionVector)
        {
            // A zero vector has no angle, so it gets the short.MaxValue sentinel that
            // AngleAsDirection turns back into Vector3.zero.
            if (directionVector.sqrMagnitude == 0.0f)
            {
                return short.MaxValue;
            }

            // Vector3.Angle gives an unsigned 0–180 value that also counts any y component. A
            // negative x turns it into -180 to 0. For example, (-1, 0, 0) gives -90.
            short angle = (short) Mathf.RoundToInt(Vector3.Angle(Vector3.forward, directionVector));
            if (directionVector.x < 0.0f)
            {
                angle = (short) -angle;
            }

            return angle;
        }

        public static short AsShortAngle(this Vector2 directionVector)
        {
            if (directionVector.sqrMagnitude == 0.0f)
            {
                return short.MaxValue;
            }

            // Measures from up (0, 1), so a 2D (x, y) gives the same angle as its XZ form from
            // ToVector3.
            short angle = (short) Mathf.RoundToInt(Vector2.Angle(Vector2.up, directionVector));
            if (directionVector.x < 0.0f)
            {
                angle = (short) -angle;
            }

            return angle;
        }
    }
}
