using UnityEngine;

/// <summary>
/// Bullet that grows on every collision and goes back to its base size when it dies.
/// </summary>
public class PockChuBullet : ThrouableBullet
{
    [SerializeField]
    protected float scalePlus = 0.25f;
    [SerializeField]
    protected int maxBigScaleCount = 10;
    protected int currentScaleCount = 0;

    public override void TriggerCol()
    {
        currentScaleCount++;
        // Each hit adds scalePlus up to maxBigScaleCount hits, so after 4 hits at 0.25 the scale
        // is 2.0.
        SetBulletScale(1f + Mathf.Min(currentScaleCount, maxBigScaleCount) * scalePlus);
        base.TriggerCol();
    }

    protected override void InitWhenDie()
    {
        currentScaleCount = 0;
        base.InitWhenDie();
    }
}
