/*
 * Contracts for reacting to collected stickers and for finding neighboring or lower tiles.
 */
using UnityEngine;

public interface IHandleCollections
{
    void OnCollect(Sticker collect);
}

public interface ICheckNeighbor {
    Tile GetNeighbor(Vector2Int pos);

    Tile GetBottomNeighbor(int x, int y);

    Vector2Int GetBottomTile(Tile tile);
}
