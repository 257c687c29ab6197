/*
 * Base for collectable tiles. Exploding one marks it and passes it to the Collect handler, and the
 * matching and neighbor hooks are empty. Subclasses supply PlayCollect to animate or reward the
 * pickup.
 */
using System;
using System.Collections.Generic;
using Game.Core;
using UnityEngine;

public abstract class TileCollect : Tile
{
    public Action<Tile> Collect;

    public override void Explose(ICheckNeighbor checker, Action onComplete = null)
    {
        // The flag stops a second explosion from collecting the same tile twice.
        if (IsExplosed)
        {
            return;
        }

        IsExplosed = true;
        Collect.Invoke(this);
    }

    public override List<Vector2Int> GetNeighborsPositions()
    {
        return new List<Vector2Int>();
    }

    public override void NeighborIsExplose(Tile tileExplose)
    {
    }

    public override void GetMatchNeighbors(ICheckNeighbor checker, List<Tile> neighbors, List<Tile> otherNeighbors)
    {
    }


    public abstract void PlayCollect<T>(BaseScene scene, T toMove, System.Action onComplete);
}
