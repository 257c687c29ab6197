/*
 * Scales the object uniformly every frame by a repeating curve. Time since Awake wraps into 0..1
 * per cycle, and the curve value times the amplitude is subtracted from the base scale.
 */
using UnityEngine;

namespace Assets._3rd_Party.MideRel.External_Utils.Animation
{
    /// <summary>
    /// A controller that animates scale-pulsation in the object it's attached to by given parameters.
    /// </summary>
    public class PulseAnimationController : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The curve the pulsation will animate by")]
        private AnimationCurve _animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        [SerializeField]
        [Tooltip("The base scale of the object (starting scale)")]
        private float _baseScale = 1;
        [SerializeField]
        [Tooltip("The duration of one full pulsation cycle")]
        private float _phaseTime = 1;
        [SerializeField]
        [Tooltip("The percentage of size reduction in the pulsation low point")]
        private float _amplitude = 1;
        
        private float _startTime;
        
        private void Awake()
        {
            _startTime = Time.time;
        }

        private void Update()
        {
            // With _phaseTime 2 and 5 seconds elapsed, 5 % 2 = 1 and 1 / 2 = 0.5. _phaseTime must
            // be nonzero.
            var normalizedTime = ((Time.time - _startTime) % _phaseTime) / _phaseTime;
            // With the default linear curve, base 1 and amplitude 1, time 0.5 gives scale 0.5, and
            // each cycle shrinks toward 0 before snapping back to 1.
            transform.localScale = Vector3.one * (_baseScale - (_animationCurve.Evaluate(normalizedTime) * _amplitude));
        }
    }
}
