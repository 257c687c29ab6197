// Stand-in for the Unity engine: EventSystem (current system, pointer-over test; nothing gets selected).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> Systems = new List<EventSystem>();

        // The first enabled system that still exists, as Unity keeps them.
        public static EventSystem current
        {
            get
            {
                Systems.RemoveAll(system => system == null);
                return Systems.Count > 0 ? Systems[0] : null;
            }
        }

        public GameObject currentSelectedGameObject { get; }

        // The stand-in draws no UI and lays out no rects, so no graphic is ever hit under a pointer.
        public bool IsPointerOverGameObject(int pointerId = -1)
        {
            return false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Systems.Add(this);
        }

        protected override void OnDisable()
        {
            Systems.Remove(this);
            base.OnDisable();
        }
    }
}
