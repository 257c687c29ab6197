using UnityEngine;

/// <summary>
/// Raises the draw order of this object's SpriteRenderer or Canvas and puts the scene's order
/// back.
/// </summary>
public class SortingOrder : MonoBehaviour
{
    private SpriteRenderer _sprite;
    private Canvas _canvas;
    private int _originalOrder;

    void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _canvas = GetComponent<Canvas>();
        _originalOrder = _sprite ? _sprite.sortingOrder : _canvas ? _canvas.sortingOrder : 0;
    }

    public void SetSortingOrder(int order)
    {
        if (_sprite)
        {
            _sprite.sortingOrder = order;
        }
        if (_canvas)
        {
            _canvas.sortingOrder = order;
        }
    }

    public void ResetOrder()
    {
        SetSortingOrder(_originalOrder);
    }
}
