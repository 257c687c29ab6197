/*
 * Applies hide flags to this GameObject and, on request, its children; with both flags false
 * nothing changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HideFlagUtil : MonoBehaviour
{	
	public void SetHideFlags(HideFlags hideFlags, bool includeChildren = false, bool includeParent = true)
	{
		if (includeChildren)
		{
			// The result includes this object's own Transform and leaves out inactive children,
			// which keep their flags.
			Transform[] children = GetComponentsInChildren<Transform>();
			foreach (Transform child in children)
			{
				if (child == transform && !includeParent)
				{
					continue;
				}

				child.gameObject.hideFlags = hideFlags;
			}
		}
		else if (includeParent)
		{
			gameObject.hideFlags = hideFlags;
		}
	}
}
