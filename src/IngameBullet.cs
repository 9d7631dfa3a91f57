using UnityEngine;

/// <summary>
/// Bullet hit detector. It either raycasts forward or box-casts around itself, then is locked out
/// of new hits for 0.1 seconds after each hit.
/// </summary>
public class IngameBullet : BaseUnit
{
    [SerializeField]
    BaseBullet linkedBullet;
    float maxDelay = 0.1f;
    float currentDelay;
    [SerializeField]
    float rayLength = 1f;
    float originScale = 0.04f;
    [SerializeField]
    protected bool isBox;
    public bool isNeedRayCast = true;

    IngameEnemy hitUnit;

    Vector3 rayCastOffset = Vector3.zero;
    Collider2D lasthitCol;
    public override int Current_Hp
    {
        get
        {
            return base.Current_Hp;
        }
        set
        {
            base.Current_Hp = value;
            if (Current_Hp <= 0)
            {
                if (linkedBullet.bulletEffectIndex != -1)
                {
                    ShowEffect(linkedBullet.bulletEffectIndex, transform);
                }

                if (!linkedBullet.GetBulletData().isThroughable)
                {
                    // 트리거되며 유닛과 부딛히면 사망 -> 관통일 때는 죽지 않음
                    linkedBullet.PushBullet(BaseBullet.EBulletState.Dead);
                }


            }
        }
    }


    protected virtual void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// Runs on every pool re-enable: one hit point and trigger ready. Power is read from the linked
    /// bullet.
    /// </summary>
    void Init()
    {
        Max_Hp = 1;
        Power = 10;
        isAbleToTrig = true;
    }

    public override int Power
    {
        get
        {
            return linkedBullet.AttackPowerOnGame;
        }
        set
        {
            base.Power = value;
        }
    }

    public override void ColliderTrigger(BaseUnit unit)
    {
        if (!this.isAbleToTrig)
        {
            return;
        }

        linkedBullet.TriggerCol();

        BulletGetHit();

        base.ColliderTrigger(unit);

        // The lockout comes after the hit, and LateUpdate releases it once maxDelay has passed.
        isAbleToTrig = false;
    }

    protected virtual void LateUpdate()
    {
        if (!isAbleToTrig)
        {
            if (currentDelay < maxDelay)
            {
                currentDelay += Time.deltaTime;
            }
            else
            {
                isAbleToTrig = true;
                currentDelay = 0;
            }
        }
        else
        {
            currentDelay = 0.0f;
        }
    }

    float RayLength
    {
        get
        {
            // For example, with scale x = 2 and rayLength = 1, the ray is 0.04 * 2 * 1 = 0.08
            // units long.
            return originScale * transform.localScale.x * rayLength;
        }
    }

    Vector3 RayhitPos
    {
        get
        {
            // The ray starts behind the bullet's position, so targets it overlaps are still
            // caught.
            return transform.position - transform.right * originScale;
        }
    }

    protected virtual void FixedUpdate()
    {
        if (!isNeedRayCast)
        {
            return;
        }

        if (!isBox)
        {
            RaycastHit2D detect = Physics2D.Raycast(RayhitPos, transform.right, RayLength, layerMask);

            if (detect.collider != null)
            {
                // Re-hitting the cached collider reuses the cached unit without calling
                // GetComponent, and the lockout limits how often it lands; a collider with no unit
                // is looked up again and not hit.
                if (detect.collider.Equals(lasthitCol) && hitUnit != null)
                {
                    // 하이퍼랩 (과)부화 합성 시 같은 충돌체라고 인식되지 않는 현상 해결하기 위함
                    ColliderTrigger(hitUnit);

                    return;
                }

                lasthitCol = detect.collider;
                hitUnit = detect.collider.GetComponent<IngameEnemy>();

                if (hitUnit != null)
                {
                    ColliderTrigger(hitUnit);

                    lasthitCol = detect.collider;
                }
            }
        }
        else
        {
            // A zero-direction box cast only tests overlap at the current position, on the same
            // layers as the ray.
            RaycastHit2D detect = Physics2D.BoxCast(transform.position, Vector2.one * RayLength, 0, Vector2.zero, Mathf.Infinity, layerMask);


            if (detect.collider != null)
            {
                if (detect.collider.Equals(lasthitCol))
                {
                    // 하이퍼랩 (과)부화 합성 시 같은 충돌체라고 인식되지 않는 현상 해결하기 위함
                    ColliderTrigger(hitUnit);

                    return;
                }

                hitUnit = detect.collider.GetComponent<IngameEnemy>();

                if (hitUnit != null)
                {
                    ColliderTrigger(hitUnit);

                    lasthitCol = detect.collider;
                }
            }
        }
    }


    public void BulletGetHit()
    {
        if (linkedBullet.bulletEffectIndex != -1)
        {
            ShowEffect(linkedBullet.bulletEffectIndex, transform);
        }

        if (!linkedBullet.GetBulletData().isThroughable)
        {
            // 트리거되며 유닛과 부딛히면 사망 -> 관통일 때는 죽지 않음
            linkedBullet.PushBullet(BaseBullet.EBulletState.Dead);
        }
    }
} // end class
