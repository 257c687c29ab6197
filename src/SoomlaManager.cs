using Soomla.Traceback;
using UnityEngine;

public class SoomlaManager : MonoBehaviour
{
    public string AppKey;
    // Start is called before the first frame update
    void Start()
    {
        // Runs once when this object starts, so AppKey must be set in the editor.
        SoomlaTraceback.Initialize(AppKey);
    }
}
