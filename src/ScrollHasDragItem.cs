/*
 * Turns off a scroll view's vertical scrolling when the begin-drag event is posted and turns it
 * back on at the end-drag event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollHasDragItem : MonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollRect;

    /// <summary>
    /// In the editor, fills an empty scrollRect from the same object.
    /// </summary>
    private void OnValidate()
    {
        if (scrollRect == null)
        {
            scrollRect = GetComponent<ScrollRect>();
        }
    }
    private void Start()
    {
        EventManager.Instance.AddListener(GameEvent.CantResponseBegindDragEvent, new EventData(gameObject, delegate (Component poster)
        {
            scrollRect.vertical = false;
        }));
        EventManager.Instance.AddListener(GameEvent.CanResponseEndDragEvent, new EventData(gameObject, delegate (Component poster)
        {
            scrollRect.vertical = true;
        }));
    }
}
