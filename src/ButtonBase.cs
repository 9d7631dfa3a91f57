/*
 * Press feedback and click dispatch for a UI element. Pointer down shrinks transformAnimation to
 * downSize; release overshoots to upSize and settles back to 1; leaving while pressed returns it
 * to 1. isDown keeps down and up/exit paired, and each change stops the running animation first. A
 * click runs the action set in code, then the inspector event; either may be absent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ButtonBase : MonoBehaviour, IPointerDownHandler,
    IPointerUpHandler, IPointerClickHandler, IPointerExitHandler
{
    public OnButtonBaseClickEvent onButtonBaseClickEvent;

    [System.Serializable]
    public class OnButtonBaseClickEvent : UnityEvent { }

    public float downSize = 0.9f;
    public float upSize = 1.05f;

    UnityAction action;
    public Transform transformAnimation;

    bool isDown = false;

    public void OnPointerDown (PointerEventData eventData)
    {
        if (isDown)
            return;

        isDown = true;
        StopAllCoroutines ();
        StartCoroutine (IeAnim (downSize));
    }

    public void OnPointerUp (PointerEventData eventData)
    {
        if (!isDown)
            return;

        isDown = false;
        StopAllCoroutines ();
        StartCoroutine (IeAnim (upSize));
    }

    public void OnPointerClick (PointerEventData eventData)
    {
        action?.Invoke ();
        onButtonBaseClickEvent?.Invoke ();
    }

    public void SetClickAction (UnityAction action)
    {
        this.action = action;
    }

    public void OnPointerExit (PointerEventData eventData)
    {
        if (!isDown)
            return;

        isDown = false;
        StopAllCoroutines ();
        StartCoroutine (IeAnim (1));
    }

    /// <summary>
    /// Each frame closes 30 × deltaTime of the remaining gap until it is within 0.01, then snaps.
    /// At 60 fps, that is half the gap per frame.
    /// </summary>
    IEnumerator IeAnim (float size)
    {
        while (Mathf.Abs (transformAnimation.localScale.x - size) > 0.01f)
        {
            transformAnimation.localScale = Vector3.one *
                Mathf.Lerp (transformAnimation.localScale.x, size, Time.deltaTime * 30);
            yield return null;
        }
        transformAnimation.localScale = Vector3.one * size;

        // Only sizes above 1.01, that is the release overshoot, get this second phase that settles
        // back to 1.
        while (size > 1.01f && Mathf.Abs (transformAnimation.localScale.x - 1) > 0.01f)
        {
            transformAnimation.localScale = Vector3.one *
                Mathf.Lerp (transformAnimation.localScale.x, 1, Time.deltaTime * 30);
            yield return null;
        }
        if (size > 1.01f)
            transformAnimation.localScale = Vector3.one;
    }
}
