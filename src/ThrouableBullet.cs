/*
 * Makes a shot bullet fade out over part of its lifetime. ShootTo runs the base shot, restores
 * full opacity, then calls StartBulletFadeOut. That method clears the trail and starts a coroutine
 * that waits 30% of data.lifeTime, then fades over the next 50%. For example, a lifeTime of 2
 * gives a 0.6 s wait and a 1 s fade.
 */
using System.Collections;
using UnityEngine;

public class ThrouableBullet : BaseBullet
{
    [SerializeField] private SpriteRenderer bulletSr;
    [SerializeField] private TrailRenderer trail;

    public void StartBulletFadeOut()
    {
        if(trail != null)
        {
            // Clearing drops trail points already drawn, so the trail restarts at the bullet's
            // current position.
            trail.Clear();
        }
        // Unity cannot start a coroutine on an inactive GameObject, so the fade is skipped in that
        // case.
        if (bulletSr != null && gameObject.activeInHierarchy)
        {
            StartCoroutine(IeFadeOut(data.lifeTime));
        }
    }

    IEnumerator IeFadeOut(float duration=1.0f)
    {
        // wait momentarily
        yield return new WaitForSeconds(duration * 0.3f);

        float nowTime = 0.0f;
        float maxTime = duration * 0.5f;

        float finishAlpa = 0.0f;
        float currentAlpa = 1.0f;
        SetBulletAlpa(currentAlpa);
        while (nowTime < maxTime)
        {
            nowTime += Time.deltaTime;
            // Lerping from the already reduced alpha makes the fade faster than linear at the
            // start, and t reaching 1 lands it on 0.
            currentAlpa = Mathf.Lerp(currentAlpa, finishAlpa, nowTime / maxTime);
            SetBulletAlpa(currentAlpa);
            yield return null;
        }
        SetBulletAlpa(finishAlpa);
        yield break;
    }
    /// <summary>
    /// Changes only alpha and keeps RGB, on the sprite and on both ends of the trail.
    /// </summary>
    public void SetBulletAlpa(float alpha)
    {
        if (bulletSr != null)
        {
            Color color = bulletSr.color;
            color.a = alpha;
            bulletSr.color = color;
        }
        if (trail != null)
        {
            Color color = trail.startColor;
            color.a = alpha;
            trail.startColor = color;

            color = trail.endColor;
            color.a = alpha;
            trail.endColor = color;
        }
    }
    public override void ShootTo(Vector2 shootDir, Vector2 shootFrom)
    {
        base.ShootTo(shootDir, shootFrom);
        SetBulletAlpa(1.0f);
        StartBulletFadeOut();
    }
}
