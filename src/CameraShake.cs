/*
 * Shakes the camera by jittering the local rotation of the transform it sits on, starting from the
 * rotation captured when a shake begins. Shake and ShakeByDistance start a shake and enable the
 * component. Update then adds random noise each frame and lowers the intensity by the decay until
 * it reaches zero. After that it restores the captured rotation and disables itself, so Update
 * runs only during a shake.
 */
using UnityEngine;

public class CameraShake : MonoSingleton<CameraShake>
{
    private float shake_intensity;
    private float shake_decay;
    private Quaternion originRotation;

    private Transform _transform;

    public bool IsShaking { get { return shake_intensity > 0; } }
    
    protected override void InternalInit()
    {
        _transform = transform;

        // Starts disabled, so Update does not run until Shake enables it.
        this.enabled = false;
    }

    protected override void InternalOnDestroy()
    {
    }
    
    void Update()
    {
        if (IsShaking)
        {
            _transform.localRotation = new Quaternion(
            originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
            originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
            originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
            originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
            // The intensity drops by a fixed amount per frame, not per second. With the defaults,
            // 0.3 - 0.008 per frame stops after 38 frames at about -0.004.
            shake_intensity -= shake_decay;
        }
        else
        {
            _transform.localRotation = originRotation;
            this.enabled = false;
        }
    }

    public void Shake(float shakeIntensity = 0.3f, float shakeDecay = 0.008f)
    {
        // A shake already in progress is not restarted or strengthened, and non-positive values
        // are ignored.
        if (IsShaking ||
            shakeIntensity <= 0 || shakeDecay <= 0)
        {
            return;
        }

        originRotation = _transform.localRotation;
        // Adds to what is left, which may be a small negative remainder from the last decay.
        shake_intensity += shakeIntensity;
        shake_decay = shakeDecay;

        this.enabled = true;
    }

    public void Stop()
    {
        shake_intensity = 0;
        shake_decay = 0;
        _transform.localRotation = originRotation;

        this.enabled = false;
    }

    public void ShakeByDistance(Transform shakeSource, Transform shakeListener, float maxShakeForce, float maxShakeDistance, float shakeDecay = 0.008f)
    {
        if (shakeSource == null || shakeListener == null)
        {
            return;
        }

        Vector3 sourcePosition = shakeSource.position;
        Vector3 listenerPosition = shakeListener.position;

        // Flattening Y measures only horizontal distance.
        sourcePosition.y = listenerPosition.y = 0;

        float distance = (sourcePosition - listenerPosition).magnitude;

        // Falls off linearly. A force of 1, a range of 10 and a distance of 4 give 1 × 6 / 10 =
        // 0.6. A listener beyond the range gets a negative value, which Shake ignores.
        Shake(((maxShakeForce * (maxShakeDistance - distance)) / maxShakeDistance), shakeDecay);
    }
}
