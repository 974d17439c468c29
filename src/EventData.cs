/*
 * Forwards Unity EventSystem pointer and drag callbacks on this object to public delegate fields
 * that other code assigns, so a listener can be attached without writing its own handler
 * component. Each handler calls its delegate only when both the event data and the delegate are
 * non-null. Rest clears all six delegates so the object can be reused without earlier handlers
 * firing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventData : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public delegate void EventCall(PointerEventData eventData);
    public EventCall onClickDown;
    public EventCall onClickUp;
    public EventCall onClick;
    public EventCall onBeginDrag;
    public EventCall onDrag;
    public EventCall onEndDrag;

    public void Rest()
    {
        onClick = null;
        onBeginDrag = null;
        onDrag = null;
        onEndDrag = null;
        onClickDown = null;
        onClickUp = null;
    }

    /// <summary>
    /// In Unity's input module a click is reported after the pointer-up on the same object, so
    /// onClickUp runs before onClick.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if ((eventData != null) && (this.onClick != null))
        {
            this.onClick(eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if ((eventData != null) && (this.onBeginDrag != null))
        {
            this.onBeginDrag(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if ((eventData != null) && (this.onDrag != null))
        {
            this.onDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if ((eventData != null) && (this.onEndDrag != null))
        {
            this.onEndDrag(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if ((eventData != null) && (this.onClickDown != null))
        {
            this.onClickDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if ((eventData != null) && (this.onClickUp != null))
        {
            this.onClickUp(eventData);
        }
    }
}
