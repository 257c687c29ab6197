using UnityEngine;

namespace Assets._3rd_Party.MideRel.External_Utils.ObjectPool
{
    /// <summary>
    /// Behaviour used to maintain object pool.
    /// </summary>
    public class ObjectPoolBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Triggers right before the behaviour is destroyed.
        /// </summary>
        public event System.Action Destroyed;

        private void OnDestroy()
        {
            Destroyed.SafeInvoke();
            // Clearing the handlers after the call lets this object stop keeping its subscribers
            // alive.
            Destroyed = null;
        }
    }
}
