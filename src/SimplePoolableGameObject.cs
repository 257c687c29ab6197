/*
 * Pooled component whose ResetObject does nothing, so reused instances keep whatever state they
 * had.
 */
using Assets.Scripts.Utils;
using UnityEngine;

public class SimplePoolableGameObject : PoolableMonoBehaviour<SimplePoolableGameObject>
{
    protected override void ResetObject()
    {
    }
}
