using UnityEngine;

public class BounceAnimationController : MonoBehaviour
{
    [SerializeField, Tooltip("The animation curve of this bounce animation")]
    private AnimationCurve _animationCurve;

    [SerializeField, Tooltip("The time of a single animation loop")]
    private float _animationDuration;

    [SerializeField, Tooltip("The strength of the bounce (max value)")]
    private float _bounceAmplitude;


    private Vector3 _initialLocalPosition;
    
    // We use a timer that progress int he opposite direction (from animationTime to zero)
    // We use this value to find our what's the phase of the animation is at our given time
    private float _animationTimer;
    
    // ----- LifeCycles -----

    private void Awake()
    {
        // An exact zero duration would divide by zero in the phase calculation, so this component
        // removes itself and leaves the GameObject in place.
        if (_animationDuration == 0)
        {
            Debug.LogWarning("AnimationDuration is 0f, cannot play animation, destroying");
            Destroy(this);
            return;
        }

        // The bounce always offsets from this snapshot, so any other change to localPosition is
        // overwritten every frame.
        _initialLocalPosition = transform.localPosition;
        // Starting at the full duration gives a phase of 0 on the first frame.
        _animationTimer = _animationDuration;
    }

    private void Update()
    {
        UpdateTimer();

        // The phase ranges from 0f to 1f, it is the progress of the animation in this bounce loop
        float animationPhase = (_animationDuration - _animationTimer) / _animationDuration;
        float heightOffset = _animationCurve.Evaluate(animationPhase) * _bounceAmplitude;

        // Add that animation loop vertical displacement to our initial position
        transform.localPosition = new Vector3(
            _initialLocalPosition.x, 
            _initialLocalPosition.y + heightOffset, 
            _initialLocalPosition.z);
    }
    
    // ----- Methods -----
    
    private void UpdateTimer()
    {
        _animationTimer -= Time.deltaTime;

        if (_animationTimer <= 0)
        {
            // Adding the duration, rather than resetting the timer, keeps the overshoot so loops
            // don't drift. Only one loop is wrapped per frame, so the timer stays within (0,
            // duration] only while frames are shorter than a loop.
            _animationTimer += _animationDuration;
        }
    }
}
