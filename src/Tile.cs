/*
 * Abstract base for grid pieces. It holds the coordinate, the exploded, moving and on-grid flags,
 * and the sprite's sorting order, and it supplies movement tweens and the return to the object
 * pool. Subclasses define neighbors, matching and explosion. OnEnable and OnDisable reset per-use
 * state so each pooled reuse starts with cleared flags.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class Tile : MonoBehaviour
{
    // Size Of Tile
    [SerializeField] private Vector2Int _size = new Vector2Int(1, 1);

    public bool IsExplosed;
    public Game.Core.ObjectPool effect;
    public Vector2Int Coordinate;
    public bool IsMoving;
    private Transform _parent;
    public bool IsOnGrid;
    [SerializeField]protected SpriteRenderer _spriteRenderer;
    private int _sortingOrder;
    public abstract List<Vector2Int> GetNeighborsPositions();
    public abstract void GetMatchNeighbors(ICheckNeighbor checker, List<Tile> neighbors, List<Tile> otherNeighbors);
    public abstract void NeighborIsExplose(Tile tileExplose);
    public abstract void Explose(ICheckNeighbor checker, Action onComplete = null);

    public Vector2Int Size => _size;

    protected virtual void OnEnable()
    {
        // The sorting order at activation is the baseline that ResetOrder restores after
        // SetSortingOrder raises it.
        _sortingOrder = _spriteRenderer.sortingOrder;
        IsExplosed = false;
    }

    protected virtual void OnDisable()
    {
        ResetOrder();
        IsExplosed = false;
        IsOnGrid = false;
    }

    protected virtual void Start()
    {
        // Caches the parent at start so ReturnToParent can reattach the tile after it is moved
        // under another transform.
        _parent = transform.parent;
    }

    public void ReturnToParent()
    {
        transform.parent = _parent;
    }

    public void Move(Vector2 pos, float duration, Action onComplete = null)
    {
        // Zero duration snaps and calls back synchronously without touching IsMoving; otherwise
        // IsMoving stays true until the tween completes.
        if (duration == 0)
        {
            transform.localPosition = pos;
            onComplete?.Invoke();

            return;
        }

        IsMoving = true;
        transform.DOLocalMove(pos, duration)
            .OnComplete(() =>
            {
                IsMoving = false;
                onComplete?.Invoke();
            });
    }

    public void FallingAnimation()
    {
        transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InBack).SetRelative();
    }

    public void MoveColumns(float column, float duration, Action onComplete = null)
    {
        // Unlike Move, this leaves IsMoving unchanged.
        transform.DOLocalMoveX(column, duration)
            .OnComplete(() => { onComplete?.Invoke(); });
    }

    public void ReturnToPool()
    {
        // Without a PooledObject component nothing happens, and the tile stays active with its
        // flags unchanged.
        if (GetComponent<Game.Core.PooledObject>())
        {
            GetComponent<Game.Core.PooledObject>().pool.ReturnObject(gameObject);
            IsExplosed = false;
            IsOnGrid = false;
        }
    }

    public void SetSortingOrder(int order)
    {
        _spriteRenderer.sortingOrder = order;
    }

    public void ResetOrder()
    {
        _spriteRenderer.sortingOrder = _sortingOrder;
    }
}
