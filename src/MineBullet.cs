/*
 * A BigBullet that, after the normal shot, drifts along the shot direction for 1.5 seconds at a
 * speed that shrinks each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MineBullet : BigBullet
{
    protected override void Start()
    {
        base.Start();
    }

    protected virtual void MoveWhenJustShooted (Vector3 shootDir)
    {
        // StartCoroutine cannot run on an inactive object, so an inactive mine skips the drift.
        if (!gameObject.activeInHierarchy)
            return;

        StartCoroutine(IeMoveWhenJustShooted(shootDir));
    }

    IEnumerator IeMoveWhenJustShooted (Vector3 shootDir)
    {
        float nowTime = 0f;
        float maxTime = 1.5f;
        float currentSpeed = 2f;

        while (nowTime < maxTime)
        {
            transform.position += shootDir * currentSpeed * Time.deltaTime;

            // t grows toward 1 while the speed already shrinks, so the decay compounds; at nowTime
            // 0.75 the speed halves in that frame.
            currentSpeed = Mathf.Lerp(currentSpeed, 0f, nowTime / maxTime);

            nowTime += Time.deltaTime;

            yield return null;
        }
    }

    public override void ShootTo(Vector2 shootDir, Vector2 shootFrom)
    {
        base.ShootTo(shootDir, shootFrom);
        MoveWhenJustShooted(shootDir);
    }
}
