using UnityEngine;


namespace Game.Core
{
    public class BackgroundMusic : MonoBehaviour
    {
        /// <summary>
        /// The first instance survives scene loads; later copies destroy themselves in Awake.
        /// </summary>
        static BackgroundMusic instance;
        AudioSource audioSource;

        void Awake()
        {
            // destroy the component if it is a second object being added to the scene.
            if(instance != null)
            {
                Destroy(gameObject);
                return;
            }

            // if this is the first object added to the scene, make it persist and reference it in the instance variable.
            instance = this;
            DontDestroyOnLoad(gameObject);
            audioSource = GetComponent<AudioSource>();
        }

        private void Start()
        {
            // A missing key reads as 0, so music starts muted until the key is set to nonzero.
            var isMusicEnabled = PlayerPrefs.GetInt("music_enabled");
            audioSource.mute = isMusicEnabled == 0;
            audioSource.Play();
        }
    }
}
