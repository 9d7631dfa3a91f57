/*
 * Animates a fill-bar gauge. The main image eases to the new fill over 0.5 seconds, and after 0.2
 * seconds a second image follows over 1 second, leaving a trailing band that shows the recent
 * change. It also writes the "current/max" text and the detail text, and can blend the main
 * image's color over 1.5 seconds. Each animation keeps its own Coroutine field, so a new request
 * stops the earlier one of the same kind.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GageView : MonoBehaviour
{
    [SerializeField]
    private Image gageImg = default;
    [SerializeField]
    private Image lerpImg = default;

    [SerializeField]
    private Text stateOnGageText = default;
    [SerializeField]
    private Text detailText = default;

    private WaitForSeconds waitForImgLerp;

    private const string stateTextFormat = "{0}/{1}";

    private Coroutine currentGageCor;
    private Coroutine followGageCor;
    private Coroutine updateGageCor;
    private Coroutine colorChangeCor;

    private Color currentColor = Color.white;

    public void UpdateGageUI(float fillAmount)
    {
        if (updateGageCor != null)
        {
            // Restarting cancels a follow step still waiting from an earlier call, so with rapid
            // updates the trailing bar moves only 0.2 seconds after the last one.
            StopCoroutine(updateGageCor);
        }
        updateGageCor = StartCoroutine(IeUpdateGageUI(fillAmount));
    }

    private IEnumerator IeUpdateGageUI(float fillAmount)
    {

        if (currentGageCor != null)
        {
            StopCoroutine(currentGageCor);
        }
        currentGageCor = StartCoroutine(IeFillAmount(gageImg, fillAmount, 0.5f));


        if (waitForImgLerp == null)
        {
            // Created on first use and reused by later updates.
            waitForImgLerp = new WaitForSeconds(0.2f); //  게이지의 변화에 기민하게 반응할 수 있는 시간
        }

        yield return waitForImgLerp;

        if (followGageCor != null)
        {
            StopCoroutine(followGageCor);
        }
        followGageCor = StartCoroutine(IeFillAmount(lerpImg, fillAmount, 1));
    }

    private IEnumerator IeFillAmount(Image targetImg, float fillAmountTo, float lerpTime)
    {
        float currentFillAmount = targetImg.fillAmount;
        float lastFillAmount = fillAmountTo;


        // Uses exact float equality; a target that is already reached ends the coroutine at once.
        if (currentFillAmount == lastFillAmount)
        {
            yield break;
        }

        float nowTime = 0f;
        float maxTime = lerpTime;

        while (nowTime < maxTime)
        {
            // Lerping from the updated value rather than the start gives an ease-out: going from
            // 0.8 toward 0.5 at t/max 0.5 moves to 0.65. The final assignment after the loop then
            // snaps to the exact target.
            currentFillAmount = Mathf.Lerp(currentFillAmount, lastFillAmount, nowTime / maxTime);
            targetImg.fillAmount = currentFillAmount;
            nowTime += Time.deltaTime;
            
            yield return null;
        }

        targetImg.fillAmount = lastFillAmount;

        // Only the follow bar's own run clears followGageCor.
        if (targetImg == lerpImg) followGageCor = null;
    }

    public void UpdateStateTextOnGage(float currentState, float maxState)
    {
        // Only the text is clamped: 120 of 100 shows "100/100" and -5 shows "0/100".
        currentState = Mathf.Clamp(currentState, 0, maxState);
        stateOnGageText.text = string.Format(stateTextFormat, currentState, maxState);
    }

    public void UpdateDetailText(string detailStr)
    {
        detailText.text = detailStr;
    }

    public void UpdateUI(float currentState, float maxState, string detailStr)
    {
        UpdateUI(currentState, maxState);
        UpdateDetailText(detailStr);
    }

    public void UpdateUI(float currentState, float maxState)
    {
        // The fill is the unclamped ratio, so 30 of 120 gives 0.25.
        UpdateGageUI(currentState / maxState);
        UpdateStateTextOnGage(currentState, maxState);
    }

    public void UpdateUI(float currentState, float maxState, Color gageColor)
    {
        if (colorChangeCor != null)
        {
            StopCoroutine(colorChangeCor);
        }

        // The color change starts first and then runs alongside the fill animation started below.
        colorChangeCor = StartCoroutine(IeGageColorChange(gageColor));

        UpdateUI(currentState, maxState);
    }

    private IEnumerator IeGageColorChange(Color colorTo)
    {
        // Starts from the image's present color, so an interrupted change carries on from wherever
        // it stopped.
        currentColor = gageImg.color;

        if (currentColor.Equals(colorTo))
        {
            yield break;
        }

        float nowTime = 0f;
        float maxTime = 1.5f;

        Color nowColor = currentColor;
        Color lastColor = colorTo;

        while (nowTime < maxTime)
        {
            // Uses the same ease-out as the fill, lerping from the updated color each frame before
            // snapping to the target at the end.
            nowColor = Color.Lerp(nowColor, lastColor, nowTime / maxTime);
            gageImg.color = nowColor;
            nowTime += Time.deltaTime;

            yield return null;

        }

        gageImg.color = lastColor;

        colorChangeCor = null;
    }


}
