/*
 * Turns a set of Rotator components on or off together. The serialized flag tracks the current
 * state, and a request for the same state does nothing. That flag must match the rotators' actual
 * enabled state, or the first call can be skipped.
 */
using UnityEngine;

public class RotatorController : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private Rotator[] _rotatorArray;

    [SerializeField]
    private bool _rotate;

    #endregion
    #region Functions

    public void SetRotators(bool active)
    {
        // With no rotators the controller removes itself.
        if (_rotatorArray.Length == 0)
        {
            Debug.LogWarning("No rotator components attached to the RotatorController, destroying");
            Destroy(this);
            return;
        }
        if (_rotate == active)
        {
            return;
        }
        for (int i = 0; i < _rotatorArray.Length; ++i)
        {
            _rotatorArray[i].enabled = active;
        }
        _rotate = active;
    }

    #endregion
}
