/*
 * Tooltip-style alert placed next to a UI element: InitAlert sets the text, anchors the box at the
 * target's viewport position with a pivot that pushes it to the chosen side, and shows only the
 * one of six root objects that matches the chosen vertical and horizontal position. When the base
 * alert calls CallbackAfterSizeZero, the group is made transparent and an optional close callback
 * runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InfoAlert : BaseAlert
{
    private Camera mainCamera;

    [SerializeField] private GameObject TL;
    [SerializeField] private GameObject TM;
    [SerializeField] private GameObject TR;

    [SerializeField] private GameObject BL;
    [SerializeField] private GameObject BM;
    [SerializeField] private GameObject BR;

    [SerializeField] private CanvasGroup cg;

    [SerializeField] private float offsetX = 100f;
    [SerializeField] private float offsetY = 50f;

    public enum EPosHor
    {
        LEFT,
        MID,
        RIGHT,
    }

    public enum EPosVer
    {
        TOP,
        BOT,
    }

    /// <summary>
    /// Filled in Awake with all six roots: two vertical keys, each holding three horizontal keys.
    /// </summary>
    private Dictionary<EPosVer, Dictionary<EPosHor, GameObject>> rootsDic =
        new Dictionary<EPosVer, Dictionary<EPosHor, GameObject>>();

    private UnityAction callbackAfterClose = null;

    private void Awake()
    {
        mainCamera = Camera.main;

        rootsDic.Add(EPosVer.TOP, new Dictionary<EPosHor, GameObject>());
        rootsDic[EPosVer.TOP].Add(EPosHor.LEFT, TL);
        rootsDic[EPosVer.TOP].Add(EPosHor.MID, TM);
        rootsDic[EPosVer.TOP].Add(EPosHor.RIGHT, TR);

        rootsDic.Add(EPosVer.BOT, new Dictionary<EPosHor, GameObject>());
        rootsDic[EPosVer.BOT].Add(EPosHor.LEFT, BL);
        rootsDic[EPosVer.BOT].Add(EPosHor.MID, BM);
        rootsDic[EPosVer.BOT].Add(EPosHor.RIGHT, BR);
    }

    // MemberFuncstion

    public virtual void InitAlert(string message, EPosVer verType, EPosHor horType, RectTransform targeRect,
        bool IsOverLay = false)
    {
        alertText.text = message;

        SetPos(verType, horType, targeRect, IsOverLay);
        SetActiveRootByHorBer(verType, horType);

        cg.alpha = 1;
        // Clearing the callback here keeps a callback from an earlier showing from running when
        // this one closes.
        callbackAfterClose = null;
    }

    protected override void CallbackAfterSizeZero()
    {
        cg.alpha = 0;

        // The close callback runs only after the base close handling.
        base.CallbackAfterSizeZero();
        if (callbackAfterClose != null)
        {
            callbackAfterClose();
        }
    }

    public virtual void InitAlert(string message, EPosVer verType, EPosHor horType, RectTransform targeRect,
        UnityAction onclickFunction, bool IsOverLay = false)
    {
        alertText.text = message;

        SetPos(verType, horType, targeRect, IsOverLay);
        SetActiveRootByHorBer(verType, horType);

        cg.alpha = 1;
        callbackAfterClose = onclickFunction;
    }

    private void SetPos(EPosVer verType, EPosHor horType, RectTransform targetRect, bool IsOverLay)
    {
        var trsPoint = targetRect.position;

        var pivot = Vector2.zero;
        var anchorMax = Vector2.zero;
        var anchorMin = Vector2.zero;

        Vector2 anchor = Vector2.zero;

        // Overlay targets are already in screen pixels, so they are only scaled to viewport 0..1;
        // other targets are world positions projected through the main camera. For example, a
        // target at x 540 on a 1080-wide screen gives 0.5.
        if (IsOverLay)
        {
            anchor = ScreeenToView(targetRect.transform.position);
        }
        else
        {
            anchor = WorldToView(targetRect.transform.position);
        }

        anchorMax.y = anchor.y;
        anchorMin.y = anchor.y;

        // Min and max anchors are the same point, so the box does not stretch with its parent and
        // its anchor is one point given as a fraction of the parent.
        anchorMax = anchorMin = anchor;

        switch (verType)
        {
            case EPosVer.TOP:
                // A pivot outside 0..1 keeps the box off the target: with 1.1 the anchor point
                // lies a tenth of the box's height above its top edge, and with -0.1 a tenth below
                // its bottom edge.
                pivot.y = 1.1f;

                break;
            case EPosVer.BOT:
                pivot.y = -0.1f;

                break;
        }

        switch (horType)
        {
            case EPosHor.LEFT:
                // Horizontal pivots 0.1, 0.5 and 0.9 make the box extend mostly right of the
                // anchor, centred on it, or mostly left of it.
                pivot.x = 0.1f;

                break;
            case EPosHor.RIGHT:
                pivot.x = 0.9f;
                break;

            case EPosHor.MID:
                pivot.x = 0.5f;
                break;
        }

        rectTrs.anchorMax = anchorMax;
        rectTrs.anchorMin = anchorMin;
        rectTrs.pivot = pivot;
    }

    private Vector2 WorldToScreen(Vector2 worldPos)
    {
        return mainCamera.WorldToScreenPoint(worldPos);
    }

    private Vector2 WorldToView(Vector2 worldPos)
    {
        return mainCamera.WorldToViewportPoint(worldPos);
    }

    private Vector2 ScreeenToView(Vector2 screenPos)
    {
        return mainCamera.ScreenToViewportPoint(screenPos);
    }

    private void SetActiveRootByHorBer(EPosVer verType, EPosHor horType)
    {
        // Every root except the one at the chosen vertical and horizontal keys is deactivated.
        foreach (var OutDicItem in rootsDic)
        {
            if (OutDicItem.Key.Equals(verType))
            {
                foreach (var inDicItem in rootsDic[OutDicItem.Key])
                {
                    if (inDicItem.Key.Equals(horType))
                    {
                        rootsDic[OutDicItem.Key][inDicItem.Key].SetActive(true);
                    }
                    else
                    {
                        rootsDic[OutDicItem.Key][inDicItem.Key].SetActive(false);
                    }
                }
            }
            else
            {
                foreach (var inDicItem in rootsDic[OutDicItem.Key])
                {
                    rootsDic[OutDicItem.Key][inDicItem.Key].SetActive(false);
                }
            }
        }
    }
}
