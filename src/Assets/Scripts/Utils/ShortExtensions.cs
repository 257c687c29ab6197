/*
 * Turns a whole-degree yaw back into a direction on the XZ plane. short.MaxValue stands for "no
 * direction".
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public static class ShortExtensions
	{
	    public static Vector3 AngleAsDirection(this short angle)
		{
            var directionVector = Vector3.zero;
			if (angle != short.MaxValue)
			{
				// Rotates forward around the Y axis. For example, 90 gives (1, 0, 0) and -90 gives
				// (-1, 0, 0).
				directionVector = Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward;
			}
			return directionVector;
		}
	}
}
