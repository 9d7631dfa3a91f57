/*
 * Base for alert popups that appear by enabling a canvas and scaling rectTrs from 0 to 1 over 0.25
 * s. They close by scaling back to 0, then disabling the canvas through the virtual
 * CallbackAfterSizeZero. isSizing is true while either animation runs, and CloseAlert is ignored
 * during that time. OpenAlert instead stops any running animation and starts over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AlsaVo;
using UnityEngine;
using UnityEngine.UI;

public class BaseAlert : MonoBehaviour
{
    public AlertManager.EAlertType alertType;
    
    public Canvas rootCanvas;

    public RectTransform rectTrs;

    [SerializeField] protected Text alertText;
    [SerializeField] protected Text titleText;

    public bool isSizing = false;

    private float sizingTime = 0.25f;

    /// <summary>
    /// The base version shows only the text and ignores dataItem.
    /// </summary>
    public virtual void InitAlert(string alertStr, DataItem dataItem = null)
    {
        alertText.text = alertStr;
    }

    public void OpenAlert()
    {
        SetActiveCanvas(true);
        StopAllCoroutines();
        StartCoroutine(IeSizeTo(Vector3.zero, Vector3.one));
    }

    public void CloseAlert()
    {        
        if(isSizing)
        {
            return;
        }

        StopAllCoroutines();
        // The canvas is disabled only after the shrink finishes, so IsAlertOn stays true during
        // the closing animation.
        StartCoroutine(IeSizeTo(Vector3.one, Vector3.zero, CallbackAfterSizeZero));
    }

    protected virtual void CallbackAfterSizeZero()
    {
        SetActiveCanvas(false);
    }

    private IEnumerator IeSizeTo(Vector3 sizeFrom, Vector3 scaleTo, Action callback = null)
    {
        var nowTime = 0f;
        isSizing = true;
        rectTrs.localScale = sizeFrom;

        while (nowTime < sizingTime)
        {
            nowTime += Time.deltaTime;
            // Lerping from the current scale with a growing ratio eases the motion. The exact
            // target scale is set after the loop.
            rectTrs.localScale = Vector3.Lerp(rectTrs.localScale, scaleTo, nowTime / sizingTime);

            yield return null;
        }

        rectTrs.localScale = scaleTo;

        if(callback != null)
        {
            callback();
        }
        isSizing = false;
    }

    public bool IsAlertOn { get { return rootCanvas.enabled; } }

    public virtual void OnClickBtnOnAlert()
    {
        CloseAlert();
    }

    public void SetActiveCanvas(bool IsActive)
    {
        rootCanvas.enabled = IsActive;
    }
}
