// Stand-in for the FastPool package: one pool per source prefab; destroyed instances are deactivated
// and kept, and handed out again before new ones are instantiated.
using System.Collections.Generic;
using UnityEngine;

public static class FastPoolManager
{
    private static readonly Dictionary<GameObject, FastPool> Pools = new Dictionary<GameObject, FastPool>();

    public static FastPool GetPool(GameObject sourcePrefab, bool createIfNotExists = true)
    {
        if (!Pools.TryGetValue(sourcePrefab, out var pool) && createIfNotExists)
        {
            pool = new FastPool(sourcePrefab);
            Pools.Add(sourcePrefab, pool);
        }
        return pool;
    }

    public static FastPool GetPool(Component sourcePrefab, bool createIfNotExists = true)
    {
        return GetPool(sourcePrefab.gameObject, createIfNotExists);
    }
}

public class FastPool
{
    private readonly GameObject _source;
    private readonly Stack<GameObject> _cache = new Stack<GameObject>();

    public FastPool(GameObject source)
    {
        _source = source;
    }

    public GameObject FastInstantiate(Transform parent = null)
    {
        var cached = TakeCached(parent);
        if (cached == null)
        {
            return Object.Instantiate(_source, parent);
        }
        cached.transform.localPosition = _source.transform.localPosition;
        cached.transform.localRotation = _source.transform.localRotation;
        cached.transform.localScale = _source.transform.localScale;
        cached.SetActive(true);
        return cached;
    }

    public GameObject FastInstantiate(Vector3 position, Quaternion rotation, Transform parent = null)
    {
        var cached = TakeCached(parent);
        if (cached == null)
        {
            return Object.Instantiate(_source, position, rotation, parent);
        }
        cached.transform.position = position;
        cached.transform.rotation = rotation;
        cached.SetActive(true);
        return cached;
    }

    public void FastDestroy(GameObject instance)
    {
        if (instance == null || _cache.Contains(instance))
        {
            return;
        }
        instance.SetActive(false);
        _cache.Push(instance);
    }

    // Instances destroyed behind the pool's back (e.g. with their scene) are skipped.
    private GameObject TakeCached(Transform parent)
    {
        while (_cache.Count > 0)
        {
            var instance = _cache.Pop();
            if (instance != null)
            {
                instance.transform.SetParent(parent, false);
                return instance;
            }
        }
        return null;
    }
}
