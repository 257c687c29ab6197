/*
 * Drives a claw object and its guide light with DOTween. Start records the resting local Y, parks
 * the claw at local Y 20 and, when a tutorial is on, raises the claw and hand sort orders.
 * Horizontal moves, drops and returns set IsMoving while their tween runs. They clear it just
 * before running the caller's callback, so callers can chain steps or poll the flag. The light
 * sprite follows X targets and fades in and out, with its sort order chosen by the tutorial state
 * at the moment it is shown.
 */
using UnityEngine;
using DG.Tweening;

public class ClawHolder : MonoBehaviour
{
    float _yPos;
    public bool IsMoving;

    [SerializeField] SpriteRenderer _light;
    [SerializeField] SortingOrder _lightOrder, _leftHandOrder, _rightHandOrder, _clawOrder;

    void Start()
    {
        // Captured before the hide tween so ShowClaw and ReturnToTop can tween back to the height
        // the claw was placed at.
        _yPos = transform.localPosition.y;

        HideClaw(0);

        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn)
        {
            _clawOrder.SetSortingOrder(104);
            _leftHandOrder.SetSortingOrder(103);
            _rightHandOrder.SetSortingOrder(105);
        }
    }

    public void ShowClaw(float duration = 0.5f, float delay = 0)
    {
        transform.DOLocalMoveY(_yPos, duration).SetDelay(delay);
    }

    public void HideClaw(float duration = 0.5f, float delay = 0)
    {
        transform.DOLocalMoveY(20, duration).SetDelay(delay);
    }

    public void MoveToX(float x, float duration, System.Action onComplete = null)
    {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn) ShowLightAt(x, 0);

        IsMoving = true;
        transform.DOLocalMoveX(x, duration).OnComplete(() =>
        {
            IsMoving = false;
            onComplete?.Invoke();
        });
    }

    public void MoveToY(float y, float duration, System.Action onComplete = null)
    {
        IsMoving = true;
        // Unlike the other moves, y here is a world-space target, not a local one.
        transform.DOMoveY(y, duration).OnComplete(() =>
        {
            IsMoving = false;
            onComplete?.Invoke();
        });
    }

    public void ReturnToTop(float duration, System.Action onComplete = null)
    {
        IsMoving = true;
        transform.DOLocalMoveY(_yPos, duration).OnComplete(() =>
        {
            IsMoving = false;
            onComplete?.Invoke();
        });
    }

    public void ShowLightAt(float x, float speed = 0.15f)
    {
        _light.transform.DOLocalMoveX(x, speed);
    }

    public void ShowLight(bool isTutorial = false)
    {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsTutorialOn && TutorialManager.Instance.GetTutorial().Steps.Count > 0)
        {
            _clawOrder.SetSortingOrder(104);
            _lightOrder.SetSortingOrder(101);
            _leftHandOrder.SetSortingOrder(103);
            _rightHandOrder.SetSortingOrder(105);
        }
        else
        {
            _clawOrder.ResetOrder();
            _lightOrder.ResetOrder();
            _leftHandOrder.ResetOrder();
            _rightHandOrder.ResetOrder();
        }

        _light.DOFade(1, 0.1f);
    }

    public void HideLight()
    {
        _light.DOFade(0, 0.1f);
    }
}
