using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

namespace Game.Core
{
    /// <summary>
    /// Base of every popup opened through BaseScene.OpenPopup. Odin serializes it, so popups may
    /// hold dictionaries.
    /// </summary>
    public class Popup : SerializedMonoBehaviour
    {
        [HideInInspector]
        public BaseScene parentScene;

        public UnityEvent onClose = new UnityEvent();

        [HideInInspector]
        public bool darkenBackground;

        protected virtual void Start()
        {
        }

        /// <summary>
        /// Runs onClose, then has the parent scene close this popup. The scene closes its newest
        /// popup, so this one is moved to the top first. A popup not opened by a scene just
        /// destroys itself; a second Close does nothing.
        /// </summary>
        public void Close()
        {
            if (parentScene != null && !parentScene.currentPopups.Contains(this))
            {
                return;
            }
            onClose.Invoke();
            if (parentScene == null)
            {
                Destroy(gameObject);
                return;
            }
            GameUtils.MoveItemToLast(parentScene.currentPopups, this);
            parentScene.ClosePopup();
        }
    }
}
