/*
 * A spread bullet that, when its time runs out, shows an effect and fires a single fan of
 * spreadAmount pooled bullets. Each bullet in the fan is scaled by scaleOfExplosion. A flag blocks
 * a second fan until InitWhenDie clears it for the bullet's next use from the pool.
 */
using UnityEngine;

public class BigBullet : ShotGunSpreadBullet
{
    public float scaleOfExplosion = 1f;

    [SerializeField] private float spreadDelay = 0f;

    private bool isAlreadyExploed = false;

    protected override void InitWhenDie()
    {
        base.InitWhenDie();

        isAlreadyExploed = false;
    }

    protected override void ShootSpreadBullet()
    {
        if(isAlreadyExploed)
        {
            return;
        }

        // The bullet turns itself back by half the spread before the loop. For example, a
        // maxSpreadAngle of 60 turns it 30° about the back axis, and each bullet in the fan takes
        // its rotation from SetRotationByCount.
        transform.Rotate(Vector3.back * maxSpreadAngle * 0.5f);

        for (int i = 0; i < spreadAmount; i++)
        {
            if (isRadomeSpread)
            {
                // With random spread, each bullet gets its own origin offset inside a circle of
                // randomSpreadRadius.
                spreadPos = Random.insideUnitCircle * randomSpreadRadius;
            }

            SetRotationByCount(i);
            spreadTrs.localPosition = spreadPos;

            // Bullets are taken from the pool by the spread bullet data's index and given this
            // bullet's linkedItem.
            var spreadBullet = ObjectPoolManager.Instance.bulletGroup.pools[this.spreadBulletData.GetBulletData().bulletIndex].PopObject().GetComponent<BaseBullet>();
            spreadBullet.linkedItem = this.linkedItem;

            spreadBullet.ShootTo(transform.up, spreadTrs.position);
            spreadBullet.SetBulletScale(scaleOfExplosion);
        }

        // Set here so a second call before the bullet is recycled opens no second fan.
        isAlreadyExploed = true;
    }

    protected override void ActionWhenOutOfTime()
    {
        linkedIngameBullet.ShowEffect(bulletEffectIndex, transform, 0.3f);

        ShootSpreadBullet();
    }
}
