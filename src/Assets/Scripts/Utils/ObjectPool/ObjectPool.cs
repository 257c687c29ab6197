using System.Collections.Generic;
using Assets._3rd_Party.MideRel.External_Utils.ObjectPool;
using UnityEngine;

namespace Assets.Scripts.Utils.ObjectPool
{
    /// <summary>
    /// One pool per prefab. Instances are made under a holder object that carries
    /// ObjectPoolBehaviour, and are given back with Recycle. Destroying the holder destroys them
    /// and forgets the pool, so the next GetOrCreatePool makes a new one.
    /// </summary>
    public class ObjectPool<T> where T : PoolableMonoBehaviour<T>
    {
        private static readonly Dictionary<T, ObjectPool<T>> Pools = new Dictionary<T, ObjectPool<T>>();

        private readonly T _prefab;

        private readonly int _maxSize;

        private readonly Transform _holder;

        private readonly Stack<T> _available = new Stack<T>();

        /// <param name="prefab">The object every instance is cloned from; also the pool's key.</param>
        /// <param name="initialSize">Instances made at once, inactive.</param>
        /// <param name="maxSize">Most instances kept for reuse; more recycled ones are destroyed. 0 keeps all.</param>
        /// <param name="dontDestroyOnLoad">Keeps the holder, and with it the pool, across scene loads.</param>
        /// <param name="parent">Parent of the holder; null puts it at the scene root.</param>
        public static ObjectPool<T> GetOrCreatePool(T prefab, int initialSize, int maxSize, bool dontDestroyOnLoad, Transform parent)
        {
            ObjectPool<T> pool;
            if (!Pools.TryGetValue(prefab, out pool) || pool._holder == null)
            {
                pool = new ObjectPool<T>(prefab, initialSize, maxSize, dontDestroyOnLoad, parent);
                Pools[prefab] = pool;
            }

            return pool;
        }

        private ObjectPool(T prefab, int initialSize, int maxSize, bool dontDestroyOnLoad, Transform parent)
        {
            _prefab = prefab;
            _maxSize = maxSize;
            var holder = new GameObject(prefab.name + " Pool");
            _holder = holder.transform;
            _holder.SetParent(parent, false);
            if (dontDestroyOnLoad && parent == null)
            {
                Object.DontDestroyOnLoad(holder);
            }

            holder.AddComponent<ObjectPoolBehaviour>().Destroyed += () =>
            {
                if (Pools.TryGetValue(_prefab, out var current) && current == this)
                {
                    Pools.Remove(_prefab);
                }
            };

            for (var i = 0; i < initialSize; i++)
            {
                var item = Create();
                item.gameObject.SetActive(false);
                _available.Push(item);
            }
        }

        /// <summary>
        /// Returns a pooled or new instance, active, under the holder. Callers place it.
        /// </summary>
        public T Get()
        {
            T item = null;
            // Pooled objects destroyed from outside are skipped.
            while (item == null && _available.Count > 0)
            {
                item = _available.Pop();
            }

            if (item == null)
            {
                item = Create();
            }

            item.gameObject.SetActive(true);
            return item;
        }

        /// <summary>
        /// Takes an instance back, inactive; one already in the pool is left as it is.
        /// </summary>
        public void Recycle(T item)
        {
            if (item == null || _available.Contains(item))
            {
                return;
            }

            if (_holder == null || (_maxSize > 0 && _available.Count >= _maxSize))
            {
                Object.Destroy(item.gameObject);
                return;
            }

            item.gameObject.SetActive(false);
            _available.Push(item);
        }

        private T Create()
        {
            var item = Object.Instantiate(_prefab, _holder);
            item.Created(this);
            return item;
        }
    }
}
