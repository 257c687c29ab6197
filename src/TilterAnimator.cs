/*
 * Plays a one-shot tilt. Play stores a magnitude and restarts a countdown, and while it plays,
 * Update turns elapsed time into a curve phase and writes local Euler angles scaled by that
 * magnitude. When the countdown runs out, playback stops and the last angles written stay in
 * place.
 */
using UnityEngine;

public class TilterAnimator : MonoBehaviour
{
    [SerializeField, Tooltip("The animation curve of this bounce animation")]
    private AnimationCurve _animationCurve;

    [SerializeField, Tooltip("The time of the animation")]
    private float _animationDuration;

    [SerializeField, Tooltip("Maximum Z-axis rotation amount")]
    private float _maxZTilt;
    [SerializeField, Tooltip("Maximum X-axis rotation amount")]
    private float _maxXTilt;
    [SerializeField, Tooltip("Maximum Y-axis rotation amount")]
    private float _maxYTilt;

    private bool _isPlaying;

    private float _animationTimer;

    private float _magnitude;

    private void Update()
    {
        if(!_isPlaying)
            return;
        
        UpdateTimer();

        // The phase ranges from 0f to 1f, it is the progress of the animation in this bounce loop
        float animationPhase = (_animationDuration - _animationTimer) / _animationDuration;
        float tiltMultiplier = _animationCurve.Evaluate(animationPhase);
        
        float zTilt = tiltMultiplier * _maxZTilt;
        float xTilt = tiltMultiplier * _maxXTilt;
        float yTilt = tiltMultiplier * _maxYTilt;

        // For example, a curve value of 0.5, a max Z of 20 and a magnitude of 2 give a Z tilt of
        // 20 degrees.
        transform.localEulerAngles = new Vector3(xTilt, yTilt, zTilt) * _magnitude;
    }
    
    // ----- Methods -----

    public void Play(float magnitude)
    {
        // A zero duration would divide by zero when computing the phase.
        if (_animationDuration == 0)
        {
            Debug.LogWarning("Cannot play thea animation since the duration provided is 0f");
            return;
        }
        
        // Calling Play mid-animation restarts it from phase 0.
        _animationTimer = _animationDuration;
        _magnitude = magnitude;
        _isPlaying = true;
    }
        
    private void UpdateTimer()
    {
        _animationTimer -= Time.deltaTime;

        if (_animationTimer <= 0)
        {
            _isPlaying = false;
        }
    }
}
