/*
 * Special tile that takes no part in neighbor matching and does nothing on the generic Explose
 * call; it fires only through ExploseNow, which places a pooled effect, recycles the tile, plays a
 * sound and reports completion.
 */
using System;
using System.Collections.Generic;
using Game.Core;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Booster : Tile
{
    public BoosterType Type;
    [SerializeField] protected Animator _animator;

    public override List<Vector2Int> GetNeighborsPositions()
    {
        return new List<Vector2Int>();
    }

    public override void GetMatchNeighbors(ICheckNeighbor checker, List<Tile> neighbors,List<Tile> otherNeighbors)
    {
    }

    public override void NeighborIsExplose(Tile tileExplose)
    {
    }

    public override void Explose(ICheckNeighbor checker, Action onComplete = null)
    {
    }

    public void ExploseNow(Action onComplete = null)
    {
        if (effect != null)
        {
            effect.GetObject().transform.position = transform.position;
        }

        ReturnToPool();
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound("Bomb");
        }

        // ReturnToPool clears this flag, so it is set again afterwards to leave the booster marked
        // as exploded when onComplete runs.
        IsExplosed = true;
        onComplete?.Invoke();
    }
}
