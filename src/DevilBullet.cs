/*
 * A bullet that plays an intro animation when fired. While it overlaps an enemy, it reports a hit
 * to its linked bullet and slows that enemy on every physics step of contact. It caches the last
 * collider and its enemy to skip GetComponent while touching the same collider.
 */
using UnityEngine;

/// <summary>
/// devil 무기의 bullet 전용 스크립트
/// </summary>
public class DevilBullet : ThrouableBullet {
    private Animator anim;
    private const string introTrig = "Intro";
    [SerializeField]
    protected float slowRate = 0.1f;
    [SerializeField]
    protected float slowDuration = 3f;

    private IngameEnemy hitUnit;
    private Collider2D lastHitCol;

    private void Awake() {
        anim = GetComponent<Animator>();
    }

    public override void ShootTo(Vector2 shootDir, Vector2 shootFrom) {
        // The trigger is set before the base shot, so the intro starts together with the launch.
        anim.SetTrigger(introTrig);
        base.ShootTo(shootDir, shootFrom);
    }

    protected virtual void OnTriggerStay2D(Collider2D collision) {
        // Same collider as last time with a cached enemy: reuse the cache. Otherwise look the
        // enemy up again. Either way the hit and the slow repeat on every OnTriggerStay2D call for
        // as long as the overlap lasts.
        if (collision.Equals(lastHitCol) && hitUnit != null) {
            linkedIngameBullet.ColliderTrigger(hitUnit);
            hitUnit.Slow(slowRate, slowDuration);
        }
        else {
            hitUnit = collision.GetComponent<IngameEnemy>();
            if (hitUnit != null) {
                linkedIngameBullet.ColliderTrigger(hitUnit);
                hitUnit.Slow(slowRate, slowDuration);
            }

        }
        // Stored even when the collider has no IngameEnemy. hitUnit is then null, so the next call
        // looks it up again.
        lastHitCol = collision;
    }
}
