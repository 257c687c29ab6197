using UnityEngine;

public class Tilter : MonoBehaviour
{
    [SerializeField, Tooltip("Maximum Z-axis rotation amount")]
    private float _maxZAxis;
    [SerializeField, Tooltip("Maximum X-axis rotation amount")]
    private float _maxXAxis;
    [SerializeField, Tooltip("Maximum Y-axis rotation amount")]
    private float _maxYAxis;

    private float _zAxis;
    private float _xAxis;
    private float _yAxis;        

    // ----- LifeCycles -----

    private void Update()
    {
        // All three angles are rewritten every frame, so rotations set elsewhere on this transform
        // don't persist. Before the first Tilt call, every axis is 0.
        Vector3 currentEulerAngles = transform.localEulerAngles;
        currentEulerAngles.z = _zAxis;
        currentEulerAngles.x = _xAxis;
        currentEulerAngles.y = _yAxis;
        
        transform.localEulerAngles = currentEulerAngles;
    }
    
    // ----- Methods -----

    /// <summary>
    /// Calculate the current rotation based on start rotation and max rotation on each axis
    /// </summary>
    /// <param name="percentage">Percentage of the effect intensity (in range [0, 1])</param>
    public void Tilt(float percentage)
    {
        // Mathf.Lerp clamps the percentage to [0, 1]: 0 gives -max, 0.5 gives 0 and 1 gives +max.
        // For example, a max of 10 at 0.25 gives -5.
        _zAxis = Mathf.Lerp(-_maxZAxis, _maxZAxis, percentage);
        _xAxis = Mathf.Lerp(-_maxXAxis, _maxXAxis, percentage);
        _yAxis = Mathf.Lerp(-_maxYAxis, _maxYAxis, percentage);
    }
}
