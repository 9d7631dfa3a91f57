using UnityEngine;

public class ExplosionBullet : ThrouableBullet
{
    private BaseUnit hitUnit;
    private Collider2D lastHitCol;

    /// <summary>
    /// A repeat trigger from the same collider reuses the cached unit without another GetComponent
    /// call; a collider with no unit is looked up again and not hit.
    /// </summary>
    protected new virtual void OnTriggerEnter2D(Collider2D collision)
    {
        // 이미 명중함.
        if (collision.Equals(lastHitCol) && hitUnit != null)
        {
            linkedIngameBullet.ColliderTrigger(hitUnit);
        }
        else
        {
            hitUnit = collision.GetComponent<BaseUnit>();


            if (hitUnit != null)
            {
                linkedIngameBullet.ColliderTrigger(hitUnit);
            }
        }

        // Remembered even when the collider had no BaseUnit.
        lastHitCol = collision;

    }
}
