/*
 * Keeps reusable copies of one prefab. Inactive copies sit on a stack: GetObject pops one and
 * activates it, and ReturnObject deactivates a copy and pushes it back. Each copy is parented
 * under the pool and given a PooledObject pointing here, so Reset can find copies and other
 * scripts can return themselves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Core
{
    public class ObjectPool : MonoBehaviour
    {
        public GameObject prefab;
        public int initialSize;
        readonly Stack<GameObject> instances = new Stack<GameObject>();
        private void Awake() {
            Init();
        }
        private void Start() {

        }
        private void Init() {
            for (int i = 0; i < initialSize; i++) {
                var instance = CreateInstance();
                instance.SetActive(false);
                instances.Push(instance);
            }
        }
        public GameObject GetObject() {
            // An empty stack grows the pool by one new copy rather than failing.
            var obj = instances.Count > 0 ? instances.Pop() : CreateInstance();
            obj.SetActive(true);
            return obj;
        }
        public void ReturnObject(GameObject obj) {
           obj.SetActive(false);
           instances.Push(obj);
        }
        /// <summary>
        /// Returns all active objects to the pool
        /// </summary>
        public void Reset() {
            List<GameObject> objects = new List<GameObject>();
            var pooledObjects = transform.GetComponentsInChildren<PooledObject>();
            foreach (var o in pooledObjects) {
                // Copies already on the stack are inactive and are skipped, since returning them
                // again would push them twice.
                if (o.gameObject.activeSelf) {
                    objects.Add(o.gameObject);
                }
            }
            foreach (var active in objects) {
                ReturnObject(active);
            }
        }
        GameObject CreateInstance() {
            var instance = Instantiate(prefab);
            instance.AddComponent<PooledObject>().pool = this;
            instance.transform.SetParent(transform);
            return instance;
        }
    }
}
