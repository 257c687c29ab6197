/*
 * Colored match tile. It gathers the connected group of same-type tiles through a recursive search
 * over its four orthogonal cells and collects bordering non-chest tiles separately. It explodes by
 * spawning an effect and returning to the pool.
 */
using System.Collections.Generic;
using Game.Core;
using UnityEngine;

public class TileColor : Tile
{
    public TileType Type;

    public override List<Vector2Int> GetNeighborsPositions()
    {
        var points = new List<Vector2Int>();
        points.Add(new Vector2Int(Coordinate.x, Coordinate.y + 1));
        points.Add(new Vector2Int(Coordinate.x, Coordinate.y - 1));
        points.Add(new Vector2Int(Coordinate.x + 1, Coordinate.y));
        points.Add(new Vector2Int(Coordinate.x - 1, Coordinate.y));
        return points;
    }

    public override void GetMatchNeighbors(ICheckNeighbor checker, List<Tile> neighbors, List<Tile> otherNeighbors)
    {
        // Flood fill: each same-type tile is added before recursing, which stops cycles. For reds
        // A-B-C searched from A, B is added, then B adds A and C, so the starting tile joins the
        // group only through a matching neighbor.
        foreach (var point in GetNeighborsPositions())
        {
            var tile = checker.GetNeighbor(point);
            if (tile == null)
            {
                continue;
            }

            var tileColor = tile as TileColor;
            if (tileColor != null)
            {
                if (tileColor.Type == Type && !GameUtils.CheckIfExist(tileColor, neighbors))
                {
                    neighbors.Add(tileColor);
                    tile.GetMatchNeighbors(checker, neighbors, otherNeighbors);
                }
            }
            else if (!(tile is Chest) && !GameUtils.CheckIfExist(tile, neighbors))
            {
                otherNeighbors.Add(tile);
            }
        }
    }

    public override void NeighborIsExplose(Tile tileExplose)
    {
    }

    public override void Explose(ICheckNeighbor checker, System.Action onComplete = null)
    {
        if (IsExplosed)
        {
            return;
        }

        if (effect)
        {
            effect.GetObject().transform.position = transform.position;
        }


        // For a pooled tile, ReturnToPool clears this flag again so the tile can be reused.
        IsExplosed = true;
        ReturnToPool();
    }
}
