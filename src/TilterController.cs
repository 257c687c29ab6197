/*
 * Passes a tilt percentage to every Tilter in its array. When the array is empty, it logs a
 * warning and removes this controller component instead.
 */
using UnityEngine;

public class TilterController : MonoBehaviour
{
    #region Variables
    
    [SerializeField]
    private Tilter[] _tilterArray;

    #endregion
    #region Functions

    public void Tilt(float percentage)
    {
        if (_tilterArray.Length == 0)
        {
            Debug.LogWarning("No tilter components attached to the TilterController, destroying");
            Destroy(this);
            return;
        }
        for (int i = 0; i < _tilterArray.Length; ++i)
        {
            _tilterArray[i].Tilt(percentage);
        }
    }

    #endregion
}
