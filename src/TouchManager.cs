/*
 * Keeps a single TouchManager as Instance and returns the current touches from Input.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour
{
    public static TouchManager Instance { get; protected set; }
    
    public Touch[] GetTouches()
    {
        return Input.touches;
    }

    private void Awake()
    {
        if (Instance != null)
        {
            // A later duplicate removes only this component, not its GameObject.
            Destroy(this);
            return;
        }
        
        Instance = this;
    }
    
    private void Update()
    {
        
    }
}
