using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The overloads without a Camera argument use Camera.main, which is null when no camera is tagged
/// MainCamera, and then ScreenPointToRay throws.
/// </summary>
public static class MouseHelper
{
    private static int _lastFrame;
    private static Vector3 _lastRaycast;

    /// <summary>
    /// A call with a single int resolves to the cached overload taking only specificMask, not this
    /// one. Only passing the bool explicitly reaches this uncached path.
    /// </summary>
    public static Vector3 GetMouseRaycastPoint(int specificMask, bool getWorldPoint = true)
    {
        return GetMouseRaycastPoint(specificMask, Camera.main, getWorldPoint);
    }

    public static Vector3 GetRaycastPoint(Vector3 screenPosition, int specificMask, Camera camera, bool getWorldPoint = true)
    {
        var ray = camera.ScreenPointToRay(screenPosition);
        RaycastHit hit;

        if (!Physics.Raycast(ray, out hit, Mathf.Infinity, specificMask)){
            // A miss returns Vector3.zero, which looks the same as a real hit at the world origin.
            return Vector3.zero;
        }

        // The local point is in the space of hit.transform, which is the hit rigidbody's transform
        // when the collider has one.
        return getWorldPoint ? hit.point : hit.transform.InverseTransformPoint(hit.point);
    }

    public static Vector3 GetMouseRaycastPoint(int specificMask, Camera camera, bool getWorldPoint = true)
    {
        return GetRaycastPoint(Input.mousePosition, specificMask, camera, getWorldPoint);
    }

    public static GameObject GetMouseRaycastHitGameObject(int specificMask = -1, bool checkForUiBlock = true)
    {
        return GetRaycastHitGameObject(Input.mousePosition, specificMask, checkForUiBlock);
    }
    
    public static GameObject GetMouseRaycastHitGameObject(Camera camera, int specificMask = -1, bool checkForUiBlock = true)
    {
        return GetRaycastHitGameObject(Input.mousePosition, camera, specificMask, checkForUiBlock);
    }

    public static GameObject GetRaycastHitGameObject(Vector3 position, int specificMask = -1, bool checkForUiBlock = true)
    {
        return GetRaycastHitGameObject(position, Camera.main, specificMask, checkForUiBlock);
    }


    public static GameObject GetRaycastHitGameObject(Vector3 position, Camera camera, int specificMask = -1, bool checkForUiBlock = true)
    {
        // This tests the live pointer state, not position, so a hit at any screen point is blocked
        // while the pointer is over UI.
        if (checkForUiBlock && IsPointerOverUiElement())
        {
            return null;
        }

        RaycastHit hit;
        // -1 uses the Physics.Raycast overload without a mask, i.e. the default raycast layers
        // rather than every layer.
        if (specificMask != -1)
        {
            return Physics.Raycast(camera.ScreenPointToRay(position), out hit, Mathf.Infinity, specificMask) ? hit.collider.gameObject : null;
        }
        
        return Physics.Raycast(camera.ScreenPointToRay(position), out hit) ? hit.collider.gameObject : null;
    }

    /// <summary>
    /// So, why not just use:
    /// EventSystem.current.IsPointerOverGameObject();
    ///
    /// It works.  However, we've encountered an issue wherein it appears the returned value
    /// is out of date.  If we release the mouse and check again, we get the correct value.
    /// We're not exactly sure why this is.  We've tried fiddling with the order of code execution
    /// with no result.  Since we don't know where the issue lies, it might be safer to check bot
    /// for strict pointer ID's anyway.
    /// </summary>
    public static bool IsPointerOverUiElement()
    {
        // With no EventSystem in the scene, nothing counts as blocking.
        if (EventSystem.current == null){ return false; }

        // ReSharper disable once PossibleNullReferenceException
        var esCurrent = EventSystem.current;
        // The no-argument form checks the mouse, and 0 and 1 are the first two touch ids. Any
        // selected UI object also counts, so a focused control blocks scene clicks.
        return   esCurrent.IsPointerOverGameObject() 
              || esCurrent.IsPointerOverGameObject(0) 
              || esCurrent.IsPointerOverGameObject(1)
              || esCurrent.currentSelectedGameObject != null;
    }

    public static Vector3 GetMouseRaycastPoint(int specificMask = -1)
    {
        return GetMouseRaycastPoint(Camera.main, specificMask);
    }

    public static Vector3 GetMouseRaycastPoint(Camera camera, int specificMask = -1)
    {
        // Only one hit is cached per frame, regardless of camera or mask. A second call in the
        // same frame with other arguments gets the first result. Misses are not cached and raycast
        // again.
        if (_lastFrame == Time.frameCount)
        {
            return _lastRaycast;
        }

        var ray = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (specificMask == -1)
        {
            if (!Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                return Vector3.zero;
            }
        }
        else if (!Physics.Raycast(ray, out hit, Mathf.Infinity, specificMask))
        {
            return Vector3.zero;
        }

        _lastFrame = Time.frameCount;
        _lastRaycast = hit.point;
        return hit.point;
    }

}
