// Stand-in for the Unity engine: UnityEvent and UnityAction (runtime listeners only).
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // A delegate rather than a list: a copied event never shares later listeners with its original.
        [NonSerialized] private UnityAction _calls;

        public void AddListener(UnityAction call)
        {
            _calls += call;
        }

        // Listener exceptions reach the caller, as Unity's do.
        public void Invoke()
        {
            _calls?.Invoke();
        }
    }
}
