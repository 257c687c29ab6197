/*
 * Raises OnPostUpdate every frame from Update and drops all subscribers when destroyed.
 */
using System;
using UnityEngine;

public class PostUpdateManager : MonoBehaviour
{
	public event Action OnPostUpdate;

	private void Update()
	{
		OnPostUpdate.SafeInvoke();
	}
	
	private void OnDestroy()
	{
		OnPostUpdate = null;
	}
}
