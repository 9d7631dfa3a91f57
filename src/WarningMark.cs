/*
 * Pooled warning marker that plays the warning sound, moves to a given position and calls Push two
 * seconds later, reusing one WaitForSeconds created in Awake.
 */
using System.Collections;
using UnityEngine;

public class WarningMark : PoolableObject
{
    float delayToPush = 2.0f;

    WaitForSeconds waitForPush;

    private void Awake()
    {
        waitForPush = new WaitForSeconds(delayToPush);
    }

    public void Init(Vector3 showPos)
    {
        AudioManager.Instance.PlaySfxByIndex((int)AudioName.SFX.WARNING);
        transform.position = showPos;
        StartCoroutine(IePushItSelf());
    }

    IEnumerator IePushItSelf()
    {
        yield return waitForPush;
        Push();
    }
}
