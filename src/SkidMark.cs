/*
 * Places a pooled sprite at a source transform's position and local rotation, keeps it fully
 * opaque for the given lifetime, then fades its alpha from 1 to 0 over one second and returns it
 * to the pool with Push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SkidMark : PoolableObject
{
    [SerializeField] SpriteRenderer sr;

    Color alpaColor;

    public void Init(Transform from, float lifeTime = 2)
    {
        transform.position = from.position;

        transform.localRotation = from.localRotation;

        StartCoroutine(IeLifeTime(lifeTime));
    }

    private IEnumerator IeLifeTime(float lifeTime)
    {
        float nowTime = 0;
        float maxTime = 1;

        var firstAlpa = 1;

        var lastAlpa = 0;

        float a = 1;

        a = firstAlpa;
        SetAlpa(a);
        yield return new WaitForSeconds(lifeTime);


        while(nowTime < maxTime)
        {
            nowTime += Time.deltaTime;
            // On the last frame nowTime / maxTime passes 1, but Mathf.Lerp clamps t, so alpha
            // stops at 0 rather than going negative.
            a = Mathf.Lerp(firstAlpa, lastAlpa, nowTime / maxTime);


            SetAlpa(a);

            yield return null;
        }

        SetAlpa(lastAlpa);

        Push();
    }
    private void SetAlpa(float alpa)
    {
        alpaColor = sr.color;
        alpaColor.a = alpa;

        sr.color = alpaColor;
    }
}
