/*
 * Shows a coin count in a Text and animates changes to it. SetCoinView cancels any running
 * animation and starts a half-second coroutine. The coroutine pops the parent RectTransform to
 * 1.05 scale, then eases both the shown number and the scale toward their targets each frame. The
 * CoinViewer setter clamps the value and formats it with "N0", so every value written also updates
 * the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CoinView : MonoBehaviour {

    [SerializeField]
    private Text coinText;
    [SerializeField]
    private RectTransform parentRectTrs;
    private int coinViewer;
    public int CoinViewer {
        get { return coinViewer; }
        set {
            // Clamps negatives to 0 before display. "N0" adds group separators and no decimals.
            coinViewer = Mathf.Clamp(value, 0, int.MaxValue);
            coinText.text = coinViewer.ToString(ConstValue.Number0Form);
        }
    }
    
    private void OnValidate() {
        // Fills in the parent only when it is unset, so a hand-assigned parent is kept.
        if(coinText != null && parentRectTrs == null) {
            parentRectTrs = coinText.transform.parent.GetComponent<RectTransform>();
        }
    }

    public float ViewSize {
        get {
            return parentRectTrs.localScale.x;
        }
        set {
            parentRectTrs.localScale = Vector3.one * value;
        }
    }

    public void SetCoinView(int goalValue, int changeSoundIndex) {
        // Stopping first means a new goal replaces an animation still in progress, so two
        // coroutines never write the text at once.
        StopAllCoroutines();
        StartCoroutine(IeCoinSetter(goalValue, changeSoundIndex));
    }

    IEnumerator IeCoinSetter(int goalValue, int changeSoundIndex) {
        float nowTime = 0f;
        float maxTime = 0.5f;

        float nowScale = 1f;
        float firstUpScale = 1.05f;
        float lastScale = 1f;

        nowScale = firstUpScale;
        ViewSize = nowScale;

        int changeCount = 0;

        int nowValue = CoinViewer;

        while (nowTime < maxTime) {
            nowTime += Time.deltaTime;
            // Each step lerps from the previous frame's value rather than the starting value, so
            // the number closes in quickly. The int cast truncates. Once nowTime reaches maxTime,
            // Mathf.Lerp clamps the fraction to 1 and the value lands on goalValue.
            nowValue = (int)Mathf.Lerp(nowValue, goalValue, nowTime / maxTime);
            CoinViewer = nowValue;
            changeCount++;
            
            nowScale = Mathf.Lerp(nowScale, lastScale, nowTime / maxTime);
            ViewSize = nowScale;

            yield return null;
        }
        // Sets the exact goal and final scale after the loop. The last pass already used a
        // fraction of at least 1.
        CoinViewer = goalValue;
        ViewSize = nowScale;
    }
}
