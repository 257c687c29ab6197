/*
 * Raises OnPreUpdate every frame from Update and drops all subscribers when destroyed.
 */
using System;
using UnityEngine;

public class PreUpdateManager : MonoBehaviour
{
	public event Action OnPreUpdate;
	
	private void Update()
	{
		OnPreUpdate.SafeInvoke();
	}
	
	private void OnDestroy()
	{
		OnPreUpdate = null;
	}
}
