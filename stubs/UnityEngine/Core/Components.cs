// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines, Invoke, lifecycle
// state) and ScriptableObject.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    if (this is MonoBehaviour behaviour)
                    {
                        Engine.Refresh(behaviour);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Lifecycle state the engine keeps: registered (a live object, not a prefab), Awake called,
        // OnEnable called without OnDisable since, Start called.
        internal bool _registered, _awoken, _live, _started;

        // Coroutines stop when the object is deactivated or destroyed, not when the behaviour is
        // disabled, as in Unity. An inactive object cannot start one.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (!gameObject.activeInHierarchy || _destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopAllCoroutines() => Coroutine.StopAll(this);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);

        public void CancelInvoke() => Engine.CancelInvoke(this);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
