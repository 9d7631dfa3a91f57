/*
 * Shows or hides a finger hint and its canvas. While the hint is shown it listens for the drag
 * event, and the first drag hides it and removes the listener.
 */
using UnityEngine;

public class FingerGuide : MonoBehaviour
{
    [SerializeField]
    private Canvas fingerCanvas;
    [SerializeField]
    private GameObject fingerObj;

    EventData dragEvent;

    private void Start ()
    {
        // One EventData is kept, so the same object goes to both AddListener and RemoveListner.
        dragEvent = new EventData (gameObject, (arg0) => ListenEvent ());
    }

    void ListenEvent ()
    {
        SetActiveFingerCanvas (false);
    }

    public void SetActiveFingerCanvas (bool IsActive)
    {
        fingerCanvas.enabled = IsActive;
        fingerObj.SetActive (IsActive);
        if (IsActive)
        {
            EventManager.Instance.AddListener (EventKey.OnDrag, dragEvent);
        }
        else
        {
            EventManager.Instance.RemoveListner (EventKey.OnDrag, dragEvent);
        }
    }

    public bool IsFingerPanelOn => fingerCanvas.enabled;
}
