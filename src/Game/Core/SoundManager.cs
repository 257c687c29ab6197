using System.Collections.Generic;
using UnityEngine;

namespace Game.Core
{
    /// <summary>
    /// Plays its clips by name, each on a SoundFx taken from the pool. The sound setting is kept
    /// in the "sound_enabled" pref; a missing key reads as 0, so sound stays off until it is set.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance { get; private set; }

        [SerializeField]
        private List<AudioClip> _sounds = new List<AudioClip>();
        /// <summary>
        /// Its prefab carries an AudioSource and a SoundFx.
        /// </summary>
        [SerializeField]
        private ObjectPool _soundFxPool;

        private bool _soundEnabled;

        void Awake()
        {
            Instance = this;
            _soundEnabled = PlayerPrefs.GetInt("sound_enabled") == 1;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void PlaySound(string soundName)
        {
            if (!_soundEnabled)
            {
                return;
            }
            var clip = _sounds.Find(s => s.name == soundName);
            if (clip == null)
            {
                Debug.LogWarning("No sound named " + soundName);
                return;
            }
            _soundFxPool.GetObject().GetComponent<SoundFx>().Play(clip);
        }

        public void SetSoundEnabled(bool isEnabled)
        {
            _soundEnabled = isEnabled;
            PlayerPrefs.SetInt("sound_enabled", isEnabled ? 1 : 0);
        }
    }
}
