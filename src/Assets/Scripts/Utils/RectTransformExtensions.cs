/*
 * Two RectTransform helpers: one finds the sorting order of the Canvas that encloses a transform,
 * and one enumerates the transform's direct children lazily.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils
{
	public static class RectTransformExtensions
	{
		public static int GetParentCanvasSortingOrder(this RectTransform rectTransform, bool ignoreSelf = true)
		{
			// GetComponentInParent also checks the object it starts on. When ignoreSelf is true
			// the search starts at the parent, so a Canvas on the transform itself is skipped.
			var parent = ignoreSelf ? rectTransform.parent : rectTransform;
			if(parent == null)
			{
			    Debug.LogErrorFormat("Parent is null for {0}", rectTransform.name);
				// Both failure paths log an error and return 0, the same value as a Canvas with
				// the default order.
				return 0;
			}
            
			var canvas = parent.GetComponentInParent<Canvas>();
			if(canvas == null)
			{
			    Debug.LogErrorFormat("Tried to get Canvas for {0} but it doesn't exist", rectTransform.name);
				return 0;
			}
			return canvas.sortingOrder;
		}

		public static IEnumerable<Transform> GetChildren(this RectTransform t)
		{
			// childCount is read again on each step, so children added or removed during
			// enumeration change what is yielded.
			for (var i = 0; i < t.childCount; ++i)
				yield return t.GetChild(i);
		}
	}
}
