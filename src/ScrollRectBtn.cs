using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A button inside a scroll view. A press that travels farther than clickMoveLimit is taken as
/// scrolling, so its release is not a click.
/// </summary>
public class ScrollRectBtn : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public UnityEvent onClick = new UnityEvent();

    // Screen pixels.
    [SerializeField] protected float clickMoveLimit = 20f;

    protected Vector2 pressPos;

    protected virtual void Start()
    {
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        pressPos = eventData.position;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if ((eventData.position - pressPos).magnitude > clickMoveLimit)
        {
            return;
        }

        onClick.Invoke();
    }
}
