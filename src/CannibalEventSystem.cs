/*
 * On enable, destroys every other component of the same runtime type in the scene and keeps only
 * this one. Only the components are removed, not their GameObjects.
 */
using UnityEngine;

public class CannibalEventSystem : UnityEngine.EventSystems.EventSystem
{
    protected override void OnEnable()
    {
        Debug.Log($"{name} set as cannibal object. Destroying any other objects of type {GetType()} in the scene.");

        // Removes other event systems from scene

        Object[] allObjects = FindObjectsOfType(GetType());

        for (int i = 0; i < allObjects.Length; i++)
        {
            if (allObjects[i] == this)
            {
                continue;
            }

            Destroy(allObjects[i]);
        }

        base.OnEnable();
    }
}
