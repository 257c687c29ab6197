using UnityEngine;


/// <summary>
/// Pool lookups all go through FastPoolManager.GetPool, keyed by the source prefab, so instantiate
/// and destroy must name the same prefab to reach the same pool.
/// </summary>
public static class FastPoolExtensions
{
    #region FastInstantiate

    /// <summary>
    /// Check out <see cref="FastPoolManager.GetPool(GameObject, bool)"/> for more info and/or how to set up a pooling manager.
    /// 
    /// NOTE: Be warned that if you forge ahead and use your own copy of 
    /// <see cref="GameObject.Instantiate(UnityEngine.Object)"/>, the copy will 
    /// never be properly released, and you'll have a useless memory leak.
    /// </summary>
    public static GameObject FastInstantiate(this GameObject sourcePrefab, Transform parentTransform = null)
    {
        return FastPoolManager.GetPool(sourcePrefab, true).FastInstantiate(parentTransform);
    }
    
    /// <summary>
    /// Check out <see cref="FastPoolManager.GetPool(GameObject, bool)"/> for more info and/or how to set up a pooling manager.
    /// 
    /// NOTE: Be warned that if you forge ahead and use your own copy of 
    /// <see cref="GameObject.Instantiate(UnityEngine.Object)"/>, the copy will 
    /// never be properly released, and you'll have a useless memory leak.
    /// </summary>
    public static GameObject FastInstantiate(this GameObject sourcePrefab, Vector3 position, Quaternion rotation, Transform parentTransform = null)
    {
        return FastPoolManager.GetPool(sourcePrefab, true).FastInstantiate(position, rotation, parentTransform);
    }

    #endregion FastInstantiate


    #region FastDestroy

    /// <summary>
    /// Pass the prefab this object was instantiated from; the pool is found from that argument, not
    /// from the object itself.
    /// </summary>
    public static void FastDestroy(this GameObject objectToDestroy, GameObject sourcePrefab)
    {
        FastPoolManager.GetPool(sourcePrefab, true).FastDestroy(objectToDestroy);
    }

    public static void FastDestroy(this GameObject objectToDestroy,  Component sourcePrefab)
    {
        FastPoolManager.GetPool(sourcePrefab, true).FastDestroy(objectToDestroy);
    }

    /// <summary>
    /// Use when the pool is already held, which skips the manager lookup.
    /// </summary>
    public static void FastDestroy(this GameObject objectToDestroy, FastPool pool)
    {
        pool.FastDestroy(objectToDestroy);
    }

    #endregion
}
