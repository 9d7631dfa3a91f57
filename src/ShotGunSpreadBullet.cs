/*
 * When the bullet dies, it fires a fan of pooled bullets: spreadAmount shots across maxSpreadAngle
 * degrees, with each spawn point optionally jittered within a circle.
 */
using UnityEngine;

public class ShotGunSpreadBullet : BaseBullet
{
    [Header("After hit Bullet Setting")]
    public BaseBullet spreadBulletData;
    public int spreadAmount = 20;
    public float maxSpreadAngle = 150f;
    [SerializeField]
    protected bool isRadomeSpread;
    [SerializeField]
    protected float randomSpreadRadius = 2f;

    [SerializeField]
    protected Transform spreadTrs;
    [SerializeField]
    protected Vector3 spreadPos = Vector3.zero;

    protected override void ActionWhenDie()
    {
        base.ActionWhenDie();
        ShootSpreadBullet();
    }
    protected virtual void ShootSpreadBullet() {
        // Turns back half the arc, and each shot first turns one step of maxSpreadAngle /
        // spreadAmount; with 150 and 20, shots run from -67.5 to +75 degrees.
        transform.Rotate(Vector3.back * maxSpreadAngle * 0.5f);
        for (int i = 0; i < spreadAmount; i++)
        {
            if (isRadomeSpread) spreadPos = Random.insideUnitCircle * randomSpreadRadius;

            SetRotationByCount(i);
            spreadTrs.localPosition = spreadPos;
            var spreadBullet = ObjectPoolManager.Instance.bulletGroup.pools[spreadBulletData.GetBulletData().bulletIndex]
                .PopObject().GetComponent<BaseBullet>();
            // Each spread bullet carries this bullet's linkedItem.
            spreadBullet.linkedItem = linkedItem;
            spreadBullet.ShootTo(transform.up, spreadTrs.position);
        }
    }

    protected virtual void SetRotationByCount(int index) {
        transform.Rotate( Vector3.forward * maxSpreadAngle / spreadAmount);
    }
}
