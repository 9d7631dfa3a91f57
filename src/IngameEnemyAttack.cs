/*
 * Enemy variant that discards writes to its HP and hits at a tenth of its base power. On contact
 * it slows the tank and turns its collider off for one second. It removes itself five seconds
 * after each Init.
 */
using System.Collections;
using UnityEngine;

public class IngameEnemyAttack : IngameEnemy
{
    Coroutine colloiderCor;

    public override int Current_Hp
    {
        get
        {
            return base.Current_Hp;
        }
        // Writes are discarded, so HP keeps the base value.
        set
        {

        }
    }

    public override int Power
    {
        get
        {
            // Truncated to an int: a base power of 55 gives 5.
            return (int)(base.Power * 0.1f);
        }
        set
        {
            base.Power = value;
        }
    }

    public override void ColliderTrigger(BaseUnit unit)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // Only one off period runs at a time. The handle is cleared when the period ends, so the
        // next trigger can start another.
        if (colloiderCor == null)
        {
            colloiderCor = StartCoroutine(IeColliderOffForMoment());
        }

        if (unit.Equals(IngameTank.Instance))
        {
            TankManager.Instance.Slow(0.5f);
        }

        base.ColliderTrigger(unit);
    }

    public override void Init(int stage_index)
    {
        colliderItsef.enabled = true;
        // An off period stopped by the pool never cleared its handle.
        colloiderCor = null;
        PushItInSec();

        base.Init(stage_index);
    }

    WaitForSeconds waitForTurnOn;
    IEnumerator IeColliderOffForMoment()
    {
        colliderItsef.enabled = false;

        if (waitForTurnOn == null)
        {
            waitForTurnOn = new WaitForSeconds(1f);
        }
        yield return waitForTurnOn;
        colliderItsef.enabled = true;

        colloiderCor = null;
    }

    WaitForSeconds waitForPush;
    protected virtual void PushItInSec()
    {
        StartCoroutine(IePushItInSec());
    }

    IEnumerator IePushItInSec()
    {
        if (waitForPush == null)
        {
            waitForPush = new WaitForSeconds(5f);
        }
        yield return waitForPush;
        DestroySelf(false);
    }
}
