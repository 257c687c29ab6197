using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MideRel.Utils.DalbeNia
{
    /// <summary>
    /// Lets code that is no MonoBehaviour run coroutines and hear of frames and pauses, through a
    /// hidden object that survives scene loads. The object is made on first use, and made again
    /// when it was destroyed; the event handlers are kept here, so they outlive it.
    /// </summary>
    public static class HelperGameObject
    {
        private static HelperBehaviour _behaviour;

        private static Action _onUpdateFrame;

        private static Action<bool> _applicationPause;

        /// <summary>
        /// Raised from the helper's Update, once a frame.
        /// </summary>
        public static event Action OnUpdateFrame
        {
            add
            {
                CreateIfMissing();
                _onUpdateFrame += value;
            }
            remove { _onUpdateFrame -= value; }
        }

        /// <summary>
        /// Raised from the helper's OnApplicationPause with the paused state.
        /// </summary>
        public static event Action<bool> ApplicationPause
        {
            add
            {
                CreateIfMissing();
                _applicationPause += value;
            }
            remove { _applicationPause -= value; }
        }

        public static Coroutine StartCoroutine(IEnumerator routine)
        {
            CreateIfMissing();
            return _behaviour.StartCoroutine(routine);
        }

        // Also made at boot, so handlers kept from an earlier run (Timer's, ThreadUtil's) hear this one.
        [RuntimeInitializeOnLoadMethod]
        private static void CreateIfMissing()
        {
            if (_behaviour != null)
            {
                return;
            }

            var helper = new GameObject("HelperGameObject");
            helper.hideFlags = HideFlags.HideInHierarchy;
            Object.DontDestroyOnLoad(helper);
            _behaviour = helper.AddComponent<HelperBehaviour>();
        }

        private class HelperBehaviour : MonoBehaviour
        {
            private void Update()
            {
                _onUpdateFrame?.Invoke();
            }

            private void OnApplicationPause(bool paused)
            {
                _applicationPause?.Invoke(paused);
            }
        }
    }
}
