/*
 * Shows one attribute as a name, a value text and two fill bars, one for the current value and one
 * for the expected value. Each UpdateViewer stops any running bar animations, then eases each bar
 * from the value set by the previous call toward the new one. The current bar takes 2 s and the
 * expected bar takes 0.75 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AttributeViewer : MonoBehaviour
{
    public Text nameText;
    public Text valueText;
    public Image valueBar;
    public Image expectedValueBar;

    private Color expectedColor;

    /// <summary>
    /// These store the targets of the last call, so the next animation starts from the point the
    /// previous one was heading to.
    /// </summary>
    private float[] lastValue = new float[2]; // 0 : current, 1 : expected

    public void UpdateViewer(string name, string value, Color titleColor, float currentValue, float maxValue, float expectedValue = 0)
    {
        nameText.text = name;

        valueText.text = value;

        expectedColor = titleColor;
        expectedColor.a = 0.55f;

        // Both bars are stopped together, because StopAllCoroutines ends every coroutine on this
        // component.
        StopAllCoroutines();
        StartCoroutine(IeBarUpdate(lastValue[0], currentValue, maxValue, valueBar, 2.0f));
        StartCoroutine(IeBarUpdate(lastValue[1], expectedValue, maxValue, expectedValueBar, 0.75f));

        lastValue[0] = currentValue;
        lastValue[1] = expectedValue;
    }

    private IEnumerator IeBarUpdate(float startValue, float goalValue, float maxValue, Image updateBar, float madeTime)
    {
        var nowTime = 0f;
        var maxTime = madeTime;

        var currentValue = startValue;
        while (nowTime < maxTime)
        {
            // Each step lerps from the already-moved value by a growing ratio, so the bar moves
            // quickly at first and slows near the goal.
            currentValue = Mathf.Lerp(currentValue, goalValue, nowTime / maxTime);
            updateBar.fillAmount = currentValue / maxValue;

            nowTime += Time.deltaTime;
            yield return null;
        }

        // After the loop the bar is set exactly to the goal. For example, a goal of 30 with a
        // maxValue of 120 gives a fill of 0.25.
        updateBar.fillAmount = goalValue / maxValue;
    }
}
