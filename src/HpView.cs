/*
 * Health bar widget: SetHp clamps the value and updates both the text and the fill image, while
 * SetActiveView fades the whole group through the CanvasGroup and switches the wrapper object on
 * or off at the matching end of the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HpView : MonoBehaviour
{
    public CanvasGroup cg;
    public Image hpImg;
    public Text hpText;
    public GameObject hpWrapObj;

    public string hpTextFormat = "{0} HP : {1} / {2}";

    public string hpName = "BOSS";
    
    public void SetHpFillAmount(float fillAmount)
    {
        hpImg.fillAmount = fillAmount;
    }

    public void SetHpText(int currentHp, int maxHp)
    {
        hpText.text = string.Format(hpTextFormat, hpName, currentHp, maxHp);
    }
    
    public void SetHp(int currentHp, int maxHp)
    {
        // For example, -20 of 100 shows 0 with fill 0, and 150 of 100 shows 100 with fill 1.
        currentHp = Mathf.Clamp(currentHp, 0, maxHp);
        SetHpText(currentHp,maxHp);
        SetHpFillAmount((float)currentHp/(float)maxHp);
    }

    public void SetHpName(string hpName)
    {
        this.hpName = hpName;
    }

    public void SetHpTextFormat(string formatToUse)
    {
        hpTextFormat = formatToUse;
    }

    public void SetActiveView(bool isActive)
    {
        var firstAlpha = isActive ? 0.0f : 1.0f;
        var lastAlpha = isActive ? 1.0f : 0.0f;
        
        // Off로 갈 땐 끝난 뒤 Off를 시키고, On으로 갈 땐 켜고 페이드 인
        FadeInOutByGoalAlpha(firstAlpha, lastAlpha, () => hpWrapObj.SetActive(isActive), !isActive);
    }

    public void FadeInOutByGoalAlpha(float firstAlpha, float lastAlpha, UnityAction callback, bool isCallBackAtLast = true)
    {
        // Stopping every coroutine lets a new fade replace a running one; the stopped fade's end
        // callback never runs.
        StopAllCoroutines();
            StartCoroutine(IeFadeInOutByGoalAlpha(firstAlpha, lastAlpha, callback, isCallBackAtLast));
    }

    private IEnumerator IeFadeInOutByGoalAlpha(float firstAlpha, float lastAlpha, UnityAction callback, bool isCallBackAtLast = true)
    {
        if(!isCallBackAtLast)
        {
            callback();
        }


        float nowTime = 0;
        float maxTime = 0.5f;
        var currentAlpha = firstAlpha;

        cg.alpha = currentAlpha;

        while (nowTime < maxTime)
        {
            currentAlpha = Mathf.Lerp(currentAlpha, lastAlpha, nowTime / maxTime);
            cg.alpha = currentAlpha;

            nowTime += Time.deltaTime;
            yield return null;
        }

        // After the half-second loop the alpha is set exactly to the goal, since the last lerp
        // step can stop short of it.
        cg.alpha = lastAlpha;

        if (isCallBackAtLast)
        {
            callback();
        }
    }
}
