/*
 * Fades a canvas set managed by AllCanvasManager in or out over unscaled time. Raycasts are
 * blocked for the whole fade. A fade-in enables the canvas groups first and restores raycasts at
 * the end. A fade-out disables the groups at the end. While isFading is true, FadeIn and FadeOut
 * requests are dropped. FadeOut can start another canvas's FadeIn 0.2 s into the fade-out, so the
 * two overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanvasFadeInOut : MonoBehaviour
{
    [SerializeField] AllCanvasManager allCanvasManager;
    public int canvasIndex; 

    [SerializeField] private float fadeInTime = 0.5f;
    [SerializeField] private float fadeOutTime = 0.5f;

    private bool isFading = false;

    public bool IsFading { get { return isFading; } }

    private void OnValidate()
    {
        if(allCanvasManager == null)
        {
            allCanvasManager = GetComponent<AllCanvasManager>();
        }
    }

    public void FadeIn(float delay)
    {
        if(isFading) 
        {
            return;
        }
        
        StopAllCoroutines();
        StartCoroutine(IeFadeIn(delay));
    }

    /// <summary>
    /// Each call waits its own delay.
    /// </summary>
    private IEnumerator IeFadeIn(float delay = 0f)
    {
        // isFading is still false during this delay, so a FadeIn or FadeOut called now stops this
        // pending fade through StopAllCoroutines.
        yield return new WaitForSecondsRealtime(delay);
        StartCoroutine(IeFadeInOut(true));
    }

    public void FadeOut(CanvasFadeInOut callBackCanvas = null)
    {
        if(isFading) 
        {
            return;
        }

        StopAllCoroutines();
        StartCoroutine(IeFadeInOut(false, callBackCanvas, 0.2f));
    }

    private IEnumerator IeFadeInOut(bool isFadeIn, CanvasFadeInOut callBackCanvas = null, float callbackDelay = 0f)
    {

        var nowTime = 0f;
        var startAlpa = isFadeIn ? 0 : 1f;
        var finishAlpa = isFadeIn ? 1f : 0f;
        var nowAlpa = startAlpa;

        var fadeInOutTime = isFadeIn ? fadeInTime : fadeOutTime;

        // Raycasts are turned off before any alpha change, so input is blocked for both directions
        // of the fade.
        allCanvasManager.SetBlockRayCast(false);
        if(isFadeIn)
        {
            allCanvasManager.SetEnableCanvasGroup(true);
        }

        isFading = true;
        allCanvasManager.SetCanvasGroupsAlpa(startAlpa);

        if(callBackCanvas != null)
        {
            // The other canvas begins its own delayed fade-in now, at the start of this fade-out,
            // not at its end.
            callBackCanvas.FadeIn(callbackDelay);
        }

        while (nowTime < fadeInOutTime)
        {
            nowTime += Time.unscaledDeltaTime;
            // The ratio divides by this fade's own time. Unscaled time keeps fades running during a
            // pause.
            nowAlpa = Mathf.Lerp(nowAlpa, finishAlpa, nowTime / fadeInOutTime);

            allCanvasManager.SetCanvasGroupsAlpa(nowAlpa);

            yield return null;
        }

        allCanvasManager.SetCanvasGroupsAlpa(finishAlpa);

        // A faded-out canvas is disabled. A faded-in one only gets its raycasts back here.
        if(!isFadeIn)
        {
            allCanvasManager.SetEnableCanvasGroup(false);
        }
        else
        {
            allCanvasManager.SetBlockRayCast(true);
        }

        isFading = false;
    }
}
