/*
 * Collectable egg tile under an ice cover. Exploding it removes the ice, plays a sound and effect,
 * and hands the egg to the Collect subscriber. PlayCollect then either drops it off screen or
 * flies it into an incubator before signalling completion.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Game.Core;
using UnityEngine;

public class Egg : TileCollect
{
    [SerializeField] private GameObject _iceCover;
    [SerializeField] private Animator _animator;
    [SerializeField] private GameObject _eggForAnimation;
    [SerializeField] private AnimationCurve _rotateCurve;

    public EggType EggType;
    private Vector3 _position;
    private Vector3 _scale;
    private Quaternion _rotation;

    void Awake()
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Pooled eggs are reused, so each activation restores the ice cover and switches the
        // animator off.
        _iceCover.SetActive(true);
        _animator.enabled = false;
    
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public override void Explose(ICheckNeighbor checker,Action onComplete = null)
    {
        if (IsExplosed)
        {
            return;
        }

        // Unlike Chest, the egg is not returned to the pool here, and the object stays active for
        // the PlayCollect animation.
        _iceCover.SetActive(false);

        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound("Ice");
        }

        if (effect)
        {
            effect.GetObject().transform.position = transform.position;
        }

        IsExplosed = true;
        Collect.Invoke(this);
    }

    public void Drop(Action onComplete)
    {
        // Falls to world y of -8 over 0.7 seconds with a back-easing wind-up, then is marked done.
        transform.DOMoveY(-8, 0.7f).SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                IsExplosed = true;
                onComplete?.Invoke();
            });
    }

    public override void PlayCollect<T>(BaseScene scene, T toMove, System.Action onComplete)
    {
        // Sorting order 200 draws the moving egg above the board; ResetOrder or OnDisable restores
        // the baseline.
        SetSortingOrder(200);
        if (toMove == null)
        {
            Drop(onComplete);
            return;
        }

        if (toMove is ItemIncubator egg)
        {
            // The 1 second flight matches the 0.7 plus 0.3 second scale sequence, so the egg
            // finishes shrinking as it arrives.
            transform.DOMove(egg.transform.position, 1f)
                .OnComplete(() =>
                {
                    if (SoundManager.Instance)
                    {
                        SoundManager.Instance.PlaySound("Collect");
                    }

                    IsExplosed = true;
                    onComplete?.Invoke();
                });

            transform.DOScale(transform.localScale * 1.8f, 0.7f).OnComplete(() =>
            {
                // localScale is read when the grow tween ends, so a unit scale goes from 1 to 1.8
                // and then to 0.9.
                transform.DOScale(transform.localScale * 0.5f, 0.3f).OnComplete(ResetOrder);
            });
        }
        else
        {
            // Any other target completes at once with no animation.
            IsExplosed = true;
            onComplete?.Invoke();
        }
    }

    private void ResetEggHolder()
    {
        _eggForAnimation.transform.localPosition = _position;
        _eggForAnimation.transform.localScale = _scale;
        _eggForAnimation.transform.localRotation = _rotation;
    }

    public override List<Vector2Int> GetNeighborsPositions()
    {
        var points = new List<Vector2Int>();
        points.Add(new Vector2Int(Coordinate.x, Coordinate.y + 1));
        points.Add(new Vector2Int(Coordinate.x, Coordinate.y - 1));
        points.Add(new Vector2Int(Coordinate.x + 1, Coordinate.y));
        points.Add(new Vector2Int(Coordinate.x - 1, Coordinate.y));
        return points;
    }

    public override void NeighborIsExplose(Tile tileExplose)
    {
    }

    public override void GetMatchNeighbors(ICheckNeighbor checker, List<Tile> neighbors, List<Tile> otherNeighbors)
    {
    }
}
