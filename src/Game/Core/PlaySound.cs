/*
 * Plays a sound by name through the SoundManager singleton instance.
 */
using UnityEngine;


namespace Game.Core
{
    public class PlaySound : MonoBehaviour
    {
        public void Play(string soundName)
        {
            SoundManager.Instance.PlaySound(soundName);
        }
    }
}
