/*
 * Tags a pooled copy with the ObjectPool it returns to.
 */
using UnityEngine;

namespace Game.Core
{
    public class PooledObject : MonoBehaviour
    {
        public ObjectPool pool;
    }
}
