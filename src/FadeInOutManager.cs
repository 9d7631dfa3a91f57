/*
 * Acts as a singleton that collects every CanvasFadeInOut in the scene at Start and indexes them
 * by canvasIndex. It runs one fade at a time from one canvas to another, then calls an optional
 * callback after a delay. Canvases must be looked up after Start has filled the dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FadeInOutManager : MonoBehaviour
{
    private static FadeInOutManager instance;
    public static FadeInOutManager Instance => instance;

    [SerializeField]
    private CanvasFadeInOut[] fadeInOutCavasGroup = default;

    private Dictionary<int, CanvasFadeInOut> fadeInOutCanvasDic = new Dictionary<int, CanvasFadeInOut>();

    private Coroutine fadingCor;

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        instance = this;
    }

    private void Start()
    {
        // The found objects replace the serialized array; by default FindObjectsOfType returns
        // only active objects.
        fadeInOutCavasGroup = GameObject.FindObjectsOfType<CanvasFadeInOut>();
        InitDic();
    }

    private void InitDic()
    {
        for (int i = 0; i < fadeInOutCavasGroup.Length; i++)
        {
            var _canvas = fadeInOutCavasGroup[i];
            // This guard skips a canvas already stored, but two canvases sharing a canvasIndex
            // make Add throw ArgumentException.
            if (fadeInOutCanvasDic.ContainsValue(_canvas) == false)
            {
                fadeInOutCanvasDic.Add(_canvas.canvasIndex, _canvas);
            }
        }
    }

    public CanvasFadeInOut GetFadeCanvasByIndex(int cavasIndex)
    {
        if (fadeInOutCanvasDic.ContainsKey(cavasIndex) == false)
        {
            return null;
        }
        else
        {
            return fadeInOutCanvasDic[cavasIndex];
        }

    }

    public void FadeFromTo(int fromCanvasIndex, int toCanvasIndex, UnityAction callback = null, float callbackDelay = 0f)
    {
        if (fadingCor != null)
        {
            // Stopping the previous run cancels its pending callback; the fade that FadeOut
            // already started is not stopped here.
            StopCoroutine(fadingCor);
        }
        fadingCor = StartCoroutine(IeFadeFromTo(fromCanvasIndex, toCanvasIndex, callback, callbackDelay));
    }

    private IEnumerator IeFadeFromTo(int fromCanvasIndex, int toCanvasIndex, UnityAction callback = null, float callbackDelay = 0f)
    {
        var fromCanvas = GetFadeCanvasByIndex(fromCanvasIndex);
        var toCanvas = GetFadeCanvasByIndex(toCanvasIndex);



        // The fade itself is handed to the source canvas, and this coroutine only times the
        // callback.
        fromCanvas.FadeOut(toCanvas);

        // The delay counts from the start of the fade, so a callbackDelay of 0 still waits until
        // at least the next frame.
        yield return new WaitForSeconds(callbackDelay);

        if (callback != null)
        {
            callback();
        }
    }
}
