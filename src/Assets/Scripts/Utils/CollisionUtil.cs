// SYSTEM
using System.Text;
// PROJECT
// UNITY
using UnityEngine;

namespace Assets.Scripts.Utils
{
	/// <summary>
	/// Class of methods to help find free positions which avoid collisions
	/// </summary>
	public static class CollisionUtil
	{
		// the maximum number of physics layers
		private const int MAX_NUM_OF_LAYERS = 32;

		/// <summary>
		/// specifies which direction of vectors to use when looking for a collison free position, two of them are always 0
		/// </summary>
		public enum CollisionCheckDirection
		{
			Right,
			Left,
			Down,
			Up
		}

		/// <summary>
		/// Method to find a collision free random position with specified bounds
		/// </summary>
		/// <param name="bounds">Bounds.</param>
		/// <param name="collisionFreeRadius">Collision free radius.</param>
		/// <param name="collisionMask">Collision mask. If collisionMask is -1, all layers are taken into account.</param>
		/// <param name="maxAttempts">Maximum attempts.</param>
		/// <param name="dangerPoints">Danger points, that is positions that finded position will have to be away at least dangerDistance</param> 
		/// <param name="dangerDistance">Danger distance. -1 if no danger distance needed</param> 
		public static Vector3? FindCollisionFreeRandomPosition(Rect bounds, float collisionFreeRadius, int collisionMask = -1,
		                                                       int maxAttempts = 10, Vector3[] dangerPoints = null, float dangerDistance = 0)
		{
			// The Rect is converted with ToVector3 and its size is passed whole, because the
			// overload below halves it before sampling.
			return FindCollisionFreeRandomPosition(bounds.center.ToVector3(), bounds.size, collisionFreeRadius, collisionMask, maxAttempts, dangerPoints, dangerDistance);
		}

		/// <summary>
		/// Method to find a collision free random position with specified size at specified center position
		/// </summary>
		/// <param name="center">Specified center position of the area.</param>
		/// <param name="bounds">Size of the area, in which the method will search for collision free position. A Vector2, because y is z in 3d meaning.</param>
		/// <param name="collisionFreeRadius">Collision free radius.</param>
		/// <param name="collisionMask">Collision mask. -1 if all layers are taken into collison consideration</param>
		/// <param name="maxAttempts">Maximum attempts.</param>
		/// <param name="dangerPoints">Danger points, that is positions that finded position will have to be away at least dangerDistance</param> 
		/// <param name="dangerDistance">Danger distance. -1 if no danger distance needed</param> 
		public static Vector3? FindCollisionFreeRandomPosition(Vector3 center, Vector2 bounds, float collisionFreeRadius,
		                                                       int collisionMask = -1, int maxAttempts = 10, Vector3[] dangerPoints = null, float dangerDistance = 0)
		{
			//divide bounds by two, because this way we go from -range to +range which makes the size bounds.size
			bounds /= 2;

			// search for collision free position 
			for (int i = 0; i < maxAttempts; i++) {
				// Candidates lie only on the XZ plane at center's height, and bounds.y is used as
				// the z extent. For example, a size of (10, 4) is halved to (5, 2), giving x
				// within ±5 and z within ±2 of center.
				Vector3 randomPosition = center + new Vector3 (
					                         Random.Range (-bounds.x, bounds.x),
					                         0,
					                         Random.Range (-bounds.y, bounds.y)
				                         );

				// if collision mask is -1 search in all layers
				if (collisionMask == -1) {
					// A candidate is accepted only if the sphere overlaps no collider and no
					// danger point lies within dangerDistance. A mask of -1 selects the
					// OverlapSphere overload that takes no mask argument.
					if ((Physics.OverlapSphere (randomPosition, collisionFreeRadius).Length == 0) && !(IsInRangeOfPositions (randomPosition, dangerPoints, dangerDistance))) {
						// if no collision found and in danger position (if we checked for them) return the position
						return randomPosition;
					}
				} else { // search in specified mask 
					if ((Physics.OverlapSphere (randomPosition, collisionFreeRadius, collisionMask).Length == 0) && !(IsInRangeOfPositions (randomPosition, dangerPoints, dangerDistance))) {
						// if no collision found and in danger position (if we checked for them) return the position
						return randomPosition;
					}
				}
			}

			// This is reached only after every attempt has failed. It logs the inputs and the
			// colliders found by a box query around center. Note that bounds is already halved at
			// this point.
			var debugString = new StringBuilder("- - - - COLLISION FAIL DEBUG DATA - - - -\n");

			debugString.AppendFormat("Center: {0} Bounds: {1} Collision free radius: {2} mask: {3} max attempts: {4}\n", center, bounds, collisionFreeRadius, collisionMask, maxAttempts);

			Collider[] tempCols;

			if (collisionMask == -1) {
				tempCols = Physics.OverlapBox(center, bounds.ToVector3(), Quaternion.identity);
			}
			else {
				tempCols = Physics.OverlapBox(center, bounds.ToVector3(), Quaternion.identity, collisionMask);
			}
			
			foreach(var col in tempCols) {
				debugString.AppendFormat("Hit collider: {0} at: {1}\n", col.name, col.transform.position);
			}
			
			Debug.LogError(debugString);
			
			Debug.LogWarningFormat ("Failed to find collision free random position after {0} attempts.", maxAttempts);
			// Null means no position was found, and callers have to handle it.
			return null;
		}

		/// <summary>
		/// Returns true when any position is within range, with the boundary included. A null or
		/// empty array gives false. With the default range of 0 only an exact match counts, and a
		/// negative range never matches.
		/// </summary>
		public static bool IsInRangeOfPositions (Vector3 item, Vector3[] positions, float range)
		{
			if (positions == null) {
				return false;
			}

			for (int i = 0; i < positions.Length; i++) {
				if (Vector3.Distance (item, positions [i]) <= range) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Method to find a collision free position near the specified position. If not found returns null
		/// </summary>
		/// <returns>The collision free position near specified position.</returns>
		/// <param name="position">Position near which we will look.</param>
		/// <param name="collisionFreeRadius">Collision free radius.</param>
		/// <param name="collisionMask">Collision mask.</param>
		/// <param name="maxAttempts">max attempts.</param>
		/// <param name="offsetStep">Offset step by which we go in direction specified by collisionCheckDirection.</param>
		/// <param name="collisionCheckDirection">Collision check direction. Down by default.</param>
		public static Vector3? FindCollisionFreePositionNearSpecifiedPosition (Vector3 position, float collisionFreeRadius, int collisionMask = -1, 
		                                                                       int maxAttempts = 10, float offsetStep = 0.5f,  
		                                                                       CollisionUtil.CollisionCheckDirection collisionCheckDirection = CollisionUtil.CollisionCheckDirection.Down)
		{
			// Steps from position along one axis, and the start itself is never tested. With
			// offsetStep 0.5, Down and 10 attempts, it probes z-0.5 through z-5.
			int attemptNumber = 0;
			// transform of specified position
			Vector3 currentPosition = position;

			// direction is set to zero, because in some cases of collisionCheckdirections it will be unnitialized
			// and warning will be produced unnecessarily (CS0165)
			Vector3 direction = Vector3.zero;

			// choose proper vector based on direction to search positions
			switch (collisionCheckDirection) {
			// right
			case CollisionCheckDirection.Right:
				direction = new Vector3 (offsetStep, 0, 0);
				break;
				// left
			case CollisionCheckDirection.Left:
				direction = new Vector3 (-offsetStep, 0, 0);
				break;
				// backward
			case CollisionCheckDirection.Down:
				// Down and Up move along z, not y, matching the XZ plane used by the random
				// search.
				direction = new Vector3 (0, 0, -offsetStep);
				break;
				// forward
			case CollisionCheckDirection.Up:
				direction = new Vector3 (0, 0, offsetStep);
				break;
			}
			
			while (attemptNumber < maxAttempts) {
				//change position each loop
				currentPosition += direction;
				
				// if collision mask is -1 search in all layers
				if (collisionMask == -1) {
					// if no collision found
					if (Physics.OverlapSphere (currentPosition, collisionFreeRadius).Length == 0) {
						// return the position
						return currentPosition;
					}
				}
				// search in specified mask 
				else {
					// if no collision found 
					if (Physics.OverlapSphere (currentPosition, collisionFreeRadius, collisionMask).Length == 0) {
						// return the position
						return currentPosition;
					}
				}
				
				attemptNumber++;
			}
			
			// The fallback searches a square of side maxAttempts * offsetStep centred on the
			// original position. For example, 10 * 0.5 = 5 gives ±2.5. It keeps the mask but uses
			// the default 10 attempts and no danger points.
			Debug.LogWarningFormat ("Failed to find collision free position near specified position after {0} attempts. fallback, trying to find a random free position at specified positon with {1} square meter", maxAttempts, maxAttempts * offsetStep);

			// Slow fallback
			return FindCollisionFreeRandomPosition(position, new Vector2 (maxAttempts * offsetStep, maxAttempts * offsetStep), collisionFreeRadius, collisionMask);
		}

		/// <summary>
		/// Sets bit i for every layer i that this object's layer is not set to ignore in the
		/// collision matrix. Bit 31 makes the result negative. A result where all layers collide
		/// equals -1, which the methods above read as "all layers".
		/// </summary>
		public static int GetCollisionBitmask(this GameObject gameObject)
		{
			int mask = 0;

			for (int i = 0; i < MAX_NUM_OF_LAYERS; i++) {
				if (!Physics.GetIgnoreLayerCollision (gameObject.layer, i)) {
					mask |= (1 << i);
				}
			}

			return mask;
		}
	}
}
