using UnityEngine;

/// <summary>
/// One live instance per type, reachable through instance from its Awake until its OnDestroy.
/// A later duplicate destroys its own GameObject.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    public static T instance { get; private set; }

    protected abstract void InternalInit();

    protected abstract void InternalOnDestroy();

    protected virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = (T)this;
        InternalInit();
    }

    protected virtual void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }

        instance = null;
        InternalOnDestroy();
    }
}
