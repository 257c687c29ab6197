using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Game.Core
{
    /// <summary>
    /// Scene root that opens popup prefabs from Resources over itself. currentPopups is ordered
    /// oldest first, so the last entry is the one on top. Odin serializes it, so scenes may hold
    /// dictionaries.
    /// </summary>
    public class BaseScene : SerializedMonoBehaviour
    {
        /// <summary>
        /// Optional dimming layer, shown while any open popup asked for a dark background.
        /// </summary>
        [SerializeField]
        private GameObject _darkBackground;

        [HideInInspector]
        public List<Popup> currentPopups = new List<Popup>();

        /// <summary>
        /// popupName is a Resources path such as "Popups/ChestPopup". onOpened runs once the popup
        /// is in place and parentScene is set, before the popup's Start.
        /// </summary>
        public virtual void OpenPopup<T>(string popupName, Action<T> onOpened = null, bool darkenBackground = true) where T : Popup
        {
            var popup = Instantiate(Resources.Load<GameObject>(popupName)).GetComponent<T>();
            popup.transform.SetParent(transform);
            popup.parentScene = this;
            popup.darkenBackground = darkenBackground;
            currentPopups.Add(popup);
            UpdateDarkBackground();
            onOpened?.Invoke(popup);
        }

        /// <summary>
        /// Destroys the newest popup. Does nothing when none is open.
        /// </summary>
        public virtual void ClosePopup()
        {
            if (currentPopups.Count == 0)
            {
                return;
            }
            var popup = currentPopups[currentPopups.Count - 1];
            currentPopups.RemoveAt(currentPopups.Count - 1);
            Destroy(popup.gameObject);
            UpdateDarkBackground();
        }

        public void CloseCurrentPopup()
        {
            ClosePopup();
        }

        private void UpdateDarkBackground()
        {
            if (_darkBackground)
            {
                _darkBackground.SetActive(currentPopups.Exists(p => p.darkenBackground));
            }
        }
    }
}
