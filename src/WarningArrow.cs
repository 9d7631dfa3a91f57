/*
 * Pooled warning arrow with two modes. In one it follows a target transform at an offset; in the
 * other it stays fixed at a given position, direction and color. Both modes play the warning sound
 * and restart a timer coroutine. The timer waits for the duration, fades the sprite's alpha over
 * one second, then deactivates the arrow. In follow mode the wait also ends early once the target
 * becomes inactive.
 */
using System.Collections;
using UnityEngine;

public class WarningArrow : PoolableObject
{
    [SerializeField] private SpriteRenderer sr;
    private Coroutine setActiveCor;
    private Coroutine followCor;

    private void SetPos(Vector2 pos, Vector2 offset)
    {
        transform.position = pos + offset;
    }

    private void SetDir(Vector3 dir)
    {
        transform.up = dir;
    }

    private void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void InitWarning(Transform targetTrs, Vector2 offset, float duration)
    {
        AudioManager.Instance.PlaySfxByIndex((int)AudioName.SFX.WARNING);
        if(setActiveCor != null)
        {
            StopCoroutine(setActiveCor);
        }
        // The timer watches the target's GameObject rather than the arrow, so it reacts to the
        // target disappearing.
        setActiveCor = StartCoroutine(IeSetActiveFalseInSec(duration, targetTrs.gameObject));
        if(followCor != null)
        {
            StopCoroutine(followCor);
        }
        SetColor(Color.magenta);
        // Magenta is set only after the old follow coroutine has stopped.
        followCor = StartCoroutine(IeFollowTarget(targetTrs, offset));
    }

    IEnumerator IeSetActiveFalseInSec(float delay, GameObject targetObj = null)
    {
        float nowTime = 0.0f;
        float maxTime = delay;

        if(targetObj == null)
        {
            targetObj = gameObject;
        }

        // The wait ends when the duration passes or the watched object becomes inactive, whichever
        // comes first.
        while(nowTime < maxTime && targetObj.activeInHierarchy)
        {
            nowTime += Time.deltaTime;
            yield return null;
        }

        nowTime = 0.0f;
        maxTime = 1.0f;
        Color nowColor = sr.color;
        while(nowTime < maxTime)
        {
            // Lerping from the current alpha front-loads the fade, and t reaching 1 gives 0.
            nowColor.a = Mathf.Lerp(nowColor.a, 0.0f, nowTime / maxTime);
            SetColor(nowColor);
            nowTime += Time.deltaTime;
            yield return null;
        }
        nowColor.a = 0.0f;
        SetColor(nowColor);
        // Deactivating the arrow also stops any coroutine still running on it, including the
        // follow loop.
        SetActive(false);
        yield break;
    }

    public void SetColor(Color color)
    {
        sr.color = color;
    }

    IEnumerator IeFollowTarget(Transform targetTrs, Vector2 offset)
    {
        GameObject targetObj = targetTrs.gameObject;
        // Following stops as soon as the arrow or the target becomes inactive.
        while (gameObject.activeInHierarchy && targetObj.activeInHierarchy)
        {
            SetPos(targetTrs.position, offset);
            // After SetPos, target minus arrow position equals minus the offset, so up points back
            // at the target; an offset of (0, 2) gives up = (0, -1).
            SetDir((targetTrs.position - this.transform.position).normalized);
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Fixed-position variant with a caller-chosen color; with no target object passed, its timer
    /// watches the arrow itself.
    /// </summary>
    public void InitWarning(Vector2 targetPos,Vector2 dir, float duration, Color color)
    {
        AudioManager.Instance.PlaySfxByIndex((int)AudioName.SFX.WARNING);
        // An arrow still following a target stops following it.
        if (followCor != null)
        {
            StopCoroutine(followCor);
        }
        SetPos(targetPos, Vector2.zero);
        SetDir(dir);
        SetColor(color);
        if (setActiveCor != null)
        {
            StopCoroutine(setActiveCor);
        }
        setActiveCor = StartCoroutine(IeSetActiveFalseInSec(duration));
    }
}
