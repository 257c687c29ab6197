/*
 * Re-raises PreUpdateManager's OnPreUpdate through the UpdateManager singleton's own event. It
 * clears all subscribers when the singleton is destroyed.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    [RequireComponent(typeof(PreUpdateManager))]
    public class UpdateManager : MonoSingleton<UpdateManager>
    {
        public event Action OnPreUpdate;
        
        private void Cleanup()
        {
            // Dropping the delegate releases subscribers so the destroyed manager does not keep
            // them referenced.
            OnPreUpdate = null;
        }

        protected override void InternalInit()
        {
            GetComponent<PreUpdateManager>().OnPreUpdate += OnPreUpdateCalled;
        }

        private void OnPreUpdateCalled()
        {
            OnPreUpdate.SafeInvoke();
        }

        protected override void InternalOnDestroy()
        {
            Cleanup();
        }
    }
}
