using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Tweens run as coroutines, without a tween engine.
    /// </summary>
    public static class FastTween
    {
        /// <summary>
        /// Calls onUpdate with a point between from and to each frame for duration seconds, the
        /// last call with to itself. With unscaledTime the tween ignores Time.timeScale.
        /// </summary>
        public static IEnumerator Tween(Vector3 from, Vector3 to, float duration, bool unscaledTime,
            Action<Vector3> onUpdate, TweenEases.EaseType ease)
        {
            for (float elapsed = 0; elapsed < duration; elapsed += unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime)
            {
                onUpdate(Vector3.Lerp(from, to, TweenEases.Ease(ease, elapsed / duration)));
                yield return null;
            }

            onUpdate(to);
        }
    }
}
