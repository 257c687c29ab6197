// Stand-in for the Unity engine: Selectable and Button (onClick on a left pointer click).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // This stub ignores parent CanvasGroups, which Unity also checks before clicking.
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !interactable)
            {
                return;
            }

            onClick.Invoke();
        }
    }
}
