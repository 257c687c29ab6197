using DG.Tweening;
using UnityEngine;

/// <summary>
/// The dig background: it rises one brick for every metre of depth, from where the scene placed
/// it. Depth -1 is the lobby view, one brick below.
/// </summary>
public class ScollBackground : MonoBehaviour
{
    /// <summary>
    /// Used when a caller passes a brick height of 0.
    /// </summary>
    [SerializeField]
    private float _sizeYBrick = 1;

    private float _startY;

    void Awake()
    {
        _startY = transform.localPosition.y;
    }

    public void SetDepthBackground(int depth, float duration, float sizeYBrick, float delay)
    {
        if (sizeYBrick == 0)
        {
            sizeYBrick = _sizeYBrick;
        }
        transform.DOLocalMoveY(_startY + depth * sizeYBrick, duration).SetDelay(delay);
    }
}
