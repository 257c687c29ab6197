/*
 * Copies the fps field into Application.targetFrameRate once, when Start runs.
 */
using UnityEngine;

namespace Game.Core
{
    // Sets the application's fps
    public class SetFps : MonoBehaviour
    {
        public int fps = 60;
        void Start()
        {
            Application.targetFrameRate = fps;
        }
    }

}
