/*
 * Base for pooled behaviours. Created must run first: it records the owning pool and caches the
 * Rigidbody. Recycle then stops coroutines and invokes, zeroes the body's motion, deactivates the
 * object, lets the subclass reset it, and returns it to that pool.
 */
using Assets._3rd_Party.MideRel.External_Utils.ObjectPool;
using Assets.Scripts.Utils.ObjectPool;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// The self-referencing constraint makes `this as TObjectType` in Recycle give a non-null
    /// object of the pool's type.
    /// </summary>
    public abstract class PoolableMonoBehaviour<TObjectType> : BasePoolableMonobehaviour
        where TObjectType : PoolableMonoBehaviour<TObjectType>
    {
        protected ObjectPool<TObjectType> OwnerPool { get; private set; }

        private Rigidbody _rigidbody;

        public void Created(ObjectPool<TObjectType> pool)
        {
            OwnerPool = pool;
            _rigidbody = GetComponent<Rigidbody>();
        }

        public override void Recycle()
        {
            // Without Created there is no pool to return to, so the object is destroyed.
            if (OwnerPool == null)
            {
                Debug.LogWarning("No owner pool found, destroying instead");
                Destroy(gameObject);
                return;
            }

            StopAllCoroutines();
            CancelInvoke();

            if (_rigidbody != null)
            {
                _rigidbody.velocity = _rigidbody.angularVelocity = Vector3.zero;
            }

            // The object is deactivated before ResetObject runs, so resets happen while it is
            // inactive.
            gameObject.SetActive(false);
            ResetObject();
            OwnerPool.Recycle(this as TObjectType);
        }

        protected abstract void ResetObject();
    }
}
