/*
 * Plays a clip on this object's AudioSource, then hands the object back to its pool 0.1 seconds
 * after the clip's length.
 */
using UnityEngine;


namespace Game.Core
{
    public class SoundFx : MonoBehaviour
    {
        AudioSource audioSource;

        private void Awake()
        {
          audioSource = GetComponent<AudioSource>();
        }

        public void Play(AudioClip clip, bool loop = false)
        {
            // With a null clip, nothing plays and the object is not returned to the pool.
            if(clip== null) return;

            audioSource.clip = clip;
            audioSource.loop = loop;

            audioSource.Play();

            // Let the sound play and then return it back to the object pool
            Invoke("DisableSoundFx", clip.length + 0.1f);
        }

        private void DisableSoundFx()
        {
            GetComponent<PooledObject>().pool.ReturnObject(gameObject);
        }
    }
}
