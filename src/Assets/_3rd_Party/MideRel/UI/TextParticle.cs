using System.Collections;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets._3rd_Party.MideRel.UI
{
    /// <summary>
    /// TextParticle is a text that can be spawned in the world, move, show and fade out.
    /// </summary>
    /// <seealso cref="Assets.Scripts.Utils.PoolableMonoBehaviour{Assets._3rd_Party.MideRel.UI.TextParticle}" />
    public class TextParticle : PoolableMonoBehaviour<TextParticle>
    {
        [SerializeField] private Text _text;

        /// <summary>
        /// Emits this instance.
        /// </summary>
        /// <param name="text">The text to show.</param>
        /// <param name="position">The position to start at.</param>
        /// <param name="velocity">The velocity to move in.</param>
        /// <param name="lifeTime">The lifetime of the particle.</param>
        /// <param name="billboard">if true, the inner text will constantly stay in the same rotation as the camera instead of Z axis.</param>
        /// <returns>Coroutine.</returns>
        public IEnumerator Emit(string text, Vector3 position, Vector3 velocity, float lifeTime, bool billboard)

        {
            _text.text = text;
            transform.position = position;
            // The camera is read once here, so a camera swap during the flight is not followed.
            var mainCamera = Camera.main;

            // The object is activated before the tween so that it shows from the first frame.
            gameObject.SetActive(true);
            // The end point is position + velocity * lifeTime; for example, velocity (0, 2, 0)
            // over 1.5 seconds moves it 3 units up.
            yield return FastTween.Tween(position, position + velocity * lifeTime, lifeTime, true,
                delegate(Vector3 pos)
                {
                    transform.position = pos;
                    if ( billboard )
                        transform.LookAt(mainCamera.transform);
                }, TweenEases.EaseType.linear);

            // This runs only if the caller runs the returned enumerator to completion, for example
            // as a coroutine.
            Recycle();
        }

        /// <summary>
        /// Resets the object.
        /// </summary>
        protected override void ResetObject() { }
    }
}
