/*
 * Sends its object back to the owning pool after it has been active for time seconds. OnEnable
 * resets the timer on each reuse.
 */
using UnityEngine;

namespace Game.Core
{
    public class AutoKillPooled : MonoBehaviour
    {
        public float time = 2;
        PooledObject pooledObject;
        float accTime;
        private void OnEnable()
        {
            accTime = 0f;
        }
        private void Start()
        {
            pooledObject = GetComponent<PooledObject>();
        }
        private void Update()
        {
            accTime += Time.deltaTime;
            if (accTime >= time)
            {
                // Needs the PooledObject that ObjectPool.CreateInstance adds.
                pooledObject.pool.ReturnObject(gameObject);
            }
        }
    }

}
