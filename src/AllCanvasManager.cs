/*
 * Switches a fixed set of UI canvases and canvas groups as one unit. One call toggles the Canvas
 * enabled flag on each listed canvas; the other two set raycast blocking or alpha on each listed
 * group. The two arrays are handled separately, so enabling canvases leaves group alpha and
 * raycasts untouched.
 */
using UnityEngine;

public class AllCanvasManager : MonoBehaviour
{
    [SerializeField] Canvas[] controllingCanvas;
    [SerializeField] CanvasGroup[] controllingCanvasGroup;

    public void SetEnableCanvasGroup(bool isOn)
    {
        foreach (Canvas c in controllingCanvas)
        {
            c.enabled = isOn;
        }
    }

    public void SetBlockRayCast(bool isBlock)
    {
        foreach (CanvasGroup c in controllingCanvasGroup)
        {
            c.blocksRaycasts = isBlock;
        }
    }

    public void SetCanvasGroupsAlpa(float alpa)
    {
        foreach (CanvasGroup c in controllingCanvasGroup)
        {
            c.alpha = alpa;
        }
    }
} 
