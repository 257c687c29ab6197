/*
 * Static readonly copies of Unity's constant Vector2 and Vector3 values, gathered into two holder
 * classes.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public static class Vector2Util
	{
		/// <summary>
		/// These are readonly struct fields, so calling a mutating method such as Normalize on one
		/// changes only a temporary copy.
		/// </summary>
		public static readonly Vector2 Zero    = Vector2.zero;
		public static readonly Vector2 One     = Vector2.one;
		public static readonly Vector2 Up      = Vector2.up;
		public static readonly Vector2 Down    = Vector2.down;
		public static readonly Vector2 Left    = Vector2.left;
		public static readonly Vector2 Right   = Vector2.right;
	}

	public static class Vector3Util
	{
		public static readonly Vector3 Zero    = Vector3.zero;
		public static readonly Vector3 One     = Vector3.one;
		public static readonly Vector3 Forward = Vector3.forward;
		public static readonly Vector3 Back    = Vector3.back;
		public static readonly Vector3 Up      = Vector3.up;
		public static readonly Vector3 Down    = Vector3.down;
		public static readonly Vector3 Left    = Vector3.left;
		public static readonly Vector3 Right   = Vector3.right;
	}
}
