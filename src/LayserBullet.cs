using UnityEngine;

public class LayserBullet : BaseBullet
{
    BaseUnit hitUnit;
    Collider2D lastHitCol;

    private void Awake()
    {
        isNeedSetParent = true;
    }

    /// <summary>
    /// Hitting the same collider again re-sends the unit cached from the first hit instead of
    /// looking it up again; a collider with no unit is looked up again and not hit.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.Equals(lastHitCol) && hitUnit != null)
        {
            this.linkedIngameBullet.ColliderTrigger(hitUnit);
            return;
        }

        // Colliders without a BaseUnit are still stored as the last hit.
        hitUnit = collision.GetComponent<BaseUnit>();

		if (hitUnit != null)
		{
            this.linkedIngameBullet.ColliderTrigger(hitUnit);
        }

        lastHitCol = collision;
    }
}
