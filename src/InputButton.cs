/*
 * Forwards every pointer and drag event on this UI object to one onClick action.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputButton : MonoBehaviour, IPointerClickHandler, IDropHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public System.Action onClick;

    /// <summary>
    /// A single tap raises down, up and click, so onClick runs three times; a drag adds begin, each
    /// drag move and end.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        onClick?.Invoke();
    }

    public void OnDrop(PointerEventData eventData)
    {
        onClick?.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onClick?.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        onClick?.Invoke();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        onClick?.Invoke();
    }

    public void OnDrag(PointerEventData eventData)
    {
        onClick?.Invoke();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        onClick?.Invoke();
    }
}
