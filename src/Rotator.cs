/*
 * Spins the object each frame, ignoring time scale, at a speed randomized once at start.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    #region [Fields]

    [SerializeField]
    private Vector3 _rotationSpeed;
    [SerializeField]
    private Space _rotationSpace;

    #endregion

    #region [Unity Methods]

    private void Start()
    {
      // Random factor between 0.5 and 1.5: 100 becomes 50 to 150.
      _rotationSpeed = _rotationSpeed / 2 + _rotationSpeed * Random.value;
    }

    private void Update()
    {
        transform.Rotate(_rotationSpeed * Time.unscaledDeltaTime, _rotationSpace);
    }

    #endregion
}
