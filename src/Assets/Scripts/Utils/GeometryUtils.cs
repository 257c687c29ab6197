/*
 * 2D helpers for line intersection and for direction agreement.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public static class GeometryUtils 
	{
		public static Vector2? GetLineIntersectionPoint (Vector2 point1Start, Vector2 point1End, Vector2 point2Start, Vector2 point2End)
		{
			float A1 = point1End.y - point1Start.y;
			float B1 = point1Start.x - point1End.x;
			float C1 = A1 * point1Start.x + B1 * point1Start.y;

			float A2 = point2End.y - point2Start.y;
			float B2 = point2Start.x - point2End.x;
			float C2 = A2 * point2Start.x + B2 * point2Start.y;

			float denominator = A1 * B2 - A2 * B1;

			// lines are parallel
			if (denominator == 0) {
				return null;
			}

			// Cramer's rule on lines written as A x + B y = C. The lines are infinite, so
			// (0,0)-(2,2) and (0,2)-(2,0) give (1,1) even where the segments would not reach.
			return new Vector2 ((B2 * C1 - B1 * C2) / denominator, (A1 * C2 - A2 * C1) / denominator);
		}

		public static bool IsFacingDirection(Vector2 directionA, Vector2 directionB)
		{
			var dot = Vector2.Dot (directionA, directionB);

			return dot > 0;
		}
	}
}
