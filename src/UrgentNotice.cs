/*
 * Singleton pop-up that shows a message with a short fade-and-shrink animation and can hide itself
 * after a pause. Awake registers only the first instance and hides its canvas. Show sets the text,
 * enables the canvas and restarts the animation, and Close hides the canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UrgentNotice : MonoBehaviour
{
    WaitForSeconds wait = new WaitForSeconds(2.5f);
    [SerializeField]
    Text textMessage;
    [SerializeField]
    RectTransform rect;
    [SerializeField]
    CanvasGroup canvasGroup;

    static UrgentNotice instance;

    Canvas canvas;


    public static UrgentNotice Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            canvas = GetComponent<Canvas>();
            canvas.enabled = false;
            instance = this;
        }
        
    }

    public void Show(string message, bool isDisapear = false)
    {
        textMessage.text = message;
        canvas.enabled = true;

        // Cancels an earlier animation and its pending auto-close, so a new message is not hidden
        // by an old timer.
        StopAllCoroutines();
        StartCoroutine(IeAnim(isDisapear));
    }

    public void Close()
    {
        canvas.enabled = false;
    }

    IEnumerator IeAnim(bool isDisapear)
    {
        canvasGroup.alpha = 0;
        rect.localScale = Vector3.one * 1.1f;
        float t = 0;
        while (t < 0.2f)
        {
            // Over 0.2 s, alpha rises from 0 to 1 and scale falls from 1.1 to 1.0; at t = 0.1 they
            // are 0.5 and 1.05.
            canvasGroup.alpha = t * 5f;
            rect.localScale = Vector3.one * (1.1f - (t * 0.5f));
            t += Time.deltaTime;
            yield return null;
        }
        // The loop's last values come from a t below 0.2, so the end state is set exactly here.
        canvasGroup.alpha = 1;
        rect.localScale = Vector3.one;

        if (isDisapear)
        {
            // Waits 2.5 s with the cached WaitForSeconds, then hides.
            yield return wait;
            Close();
        }
    }
}
