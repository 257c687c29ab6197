/*
 * GameObject extensions for setting a layer on a whole hierarchy, waiting by promise until an
 * object is active, and checking for null or destroyed.
 */
using Assets.Scripts.Utils;
using RSG;
using UnityEngine;

public static class GameObjectExtensions
{
	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{
		if (gameObject == null)
		{
			return;
		}
		
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}
	
	public static IPromise WaitForGameObjectActive(this GameObject gameObject, float timeout = 5f, bool printLogOnReject = true)
	{
		// The lambda tests gameObject first, so a destroyed object reads as not active instead of
		// throwing.
		return PromiseUtils.WaitForCondition(() => gameObject && gameObject.activeInHierarchy, timeout, printLogOnReject);
	}

	public static bool IsNullOrDestroyed(this GameObject gameObject)
	{
		return !gameObject || gameObject == null;
	}
}
