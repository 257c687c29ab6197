using UnityEngine;

namespace Assets._3rd_Party.MideRel.External_Utils.ObjectPool
{
    /// <summary>
    /// Base Monobehaviour that is poolable
    /// </summary>
    public abstract class BasePoolableMonobehaviour : MonoBehaviour
    {
        /// <summary>
        /// Recycle this instance.
        /// </summary>
        public abstract void Recycle();
    }
}
