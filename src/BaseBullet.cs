/*
 * Pooled projectile. ShootTo places and orients the bullet, can hold it under the firing item for
 * shootDelay, and then runs a lifetime timer and a mover coroutine side by side. The mover flies
 * along a fixed vector or toward a Transform, and ChangeTarget swaps between the two. When
 * isBulletAlive turns false or the OffBattle event fires, PushBullet runs the state hook, resets
 * per-shot flags and returns the object to its pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseBullet : PoolableObject
{
    [Space(10)]
    public int bulletEffectIndex;

    [Space(10)]
    [SerializeField]
    protected DataBullet data;

    public EquipableItem linkedItem;
    public DataBullet BulletData => data;

    public Vector3 currentDir;
    public Transform transform;
    public IngameBullet linkedIngameBullet;

    [SerializeField]
    protected bool isNeedSetParent = false;

    /// <summary>
    /// Read from the linked item on every access, so linkedItem must be set.
    /// </summary>
    public int AttackPower => linkedItem.GetItemData ().GetCurrentPower ();

    public float extraSpeed = 1;

    #region Coroutine
    [SerializeField]
    protected float shootDelay = 0;
    /// <summary>
    /// A zero-second wait by default; Awake replaces it when shootDelay is positive, and the same
    /// instance serves every shot.
    /// </summary>
    private WaitForSeconds waitForShoot = new WaitForSeconds (0);

    public enum EBulletState
    {
        Dead,
        OutOfTime,
        Etc
    }

    public int AttackPowerOnGame;

    private float baseScale = 1;

    /// <summary>
    /// Advanced by IeBulletLifeCheck, compared with data.lifeTime in isBulletAlive, and reset to
    /// zero in InitBullet.
    /// </summary>
    private float currentLifeTime;
    private Coroutine moveByVectorCor;
    private Coroutine moveByTrsCor;
    #endregion Coroutine

    private void OnValidate ()
    {
        if (transform == null)
            transform = GetComponent<Transform> ();
        if (linkedIngameBullet == null)
            linkedIngameBullet = GetComponent<IngameBullet> ();
    }

    private void Awake ()
    {
        if (shootDelay > 0)
            waitForShoot = new WaitForSeconds (shootDelay);
    }

    protected virtual void Start ()
    {
        // Registered once per instance, so a pooled bullet keeps its listener across reuse;
        // PushBullet's active check turns the call into a no-op for bullets already in the pool.
        EventManager.Instance.AddListener (EventKey.OffBattle, new EventData (gameObject, (poster) =>
        {
            PushBullet (EBulletState.Etc);
        }));
    }

    #region Shooting
    public DataBullet GetBulletData ()
    {
        return data;
    }

    public virtual void ShootTo (Vector2 shootDir, Vector2 shootFrom)
    {
        StartCoroutine (IeShootTo (shootDir, shootFrom));
    }
    protected virtual IEnumerator IeShootTo (Vector2 shootDir, Vector2 shootFrom)
    {
        // InitBullet runs before the delay, so the bullet is already placed and sized while it
        // waits attached to the item.
        InitBullet (shootFrom, shootDir);

        // A subclass can call SetNoDelay to skip the wait for one shot; InitWhenDie clears the
        // flag again.
        if (shootDelay > 0 && !isNeedToForceNoDelay)
        {
            isNeedSetParent = true;
            transform.SetParent (linkedItem.transform);
            yield return waitForShoot;
        }
        // The timer and the mover start together, so lifetime counts from the end of the delay.
        StartCoroutine (IeBulletLifeCheck ());
        moveByVectorCor = StartCoroutine (IeMoveTo (shootDir));
    }

    bool isNeedToForceNoDelay = false;
    protected void SetNoDelay ()
    {
        isNeedToForceNoDelay = true;
    }

    protected virtual void InitBullet (Vector3 startPos, Vector3 dir)
    {
        if (isNeedSetParent)
            transform.SetParent (linkedItem.transform);
        transform.position = startPos;
        transform.up = dir;

        currentLifeTime = 0;
        extraSpeed = 1;
        AttackPowerOnGame = AttackPower;
        SetBulletScale ();
    }

    /// <summary>
    /// A non-null target switches to homing; null returns to straight flight along the bullet's
    /// current up vector.
    /// </summary>
    protected virtual void ChangeTarget (Transform moveTo)
    {
        if (moveTo != null)
        {
            StopCoroutine (moveByVectorCor);
            moveByTrsCor = StartCoroutine (IeMoveTo (moveTo));
        }
        else
        {
            StopCoroutine (moveByTrsCor);
            moveByVectorCor = StartCoroutine (IeMoveTo (transform.up));
        }
    }

    protected virtual IEnumerator IeMoveTo (Transform moveTo)
    {
        if (data.moveSpeed <= 0)
            yield break;

        if (isNeedSetParent)
            transform.SetParent (null);

        // The direction is computed once, so the bullet heads to where the target was at this
        // moment and does not follow it afterwards.
        var dir = (moveTo.transform.position - transform.position).normalized;
        currentDir = dir;
        while (isBulletAlive ())
        {
            transform.position += dir * data.moveSpeed * Time.deltaTime * extraSpeed;
            yield return null;
        }
        PushBullet (EBulletState.OutOfTime);
    }

    protected virtual IEnumerator IeMoveTo (Vector3 moveTo)
    {
        // A non-positive speed leaves the bullet in place until it dies, and it still ends in
        // PushBullet.
        if (data.moveSpeed <= 0)
        {
            while (isBulletAlive ())
            {
                yield return null;
            }
        }
        else
        {
            // After a delayed shot, the bullet detaches and flies along its own up vector,
            // ignoring the passed direction.
            if (isNeedSetParent)
            {
                moveTo = transform.up;
                transform.SetParent (null);
            }

            // dir is not normalized, so its length scales the speed. For example, moveSpeed 5,
            // extraSpeed 1, a unit dir and a 0.02 s frame move 0.1 units.
            var dir = moveTo;
            while (isBulletAlive ())
            {
                transform.position += dir * data.moveSpeed * Time.deltaTime * extraSpeed;
                yield return null;
            }
        }

        PushBullet (EBulletState.OutOfTime);
    }

    /// <summary>
    /// Detaching comes before the active check, so a parented bullet is released even when it is
    /// already inactive.
    /// </summary>
    public virtual void PushBullet (EBulletState state)
    {
        if (isNeedSetParent)
            transform.SetParent (null);
        // An inactive bullet counts as already pushed, so repeat calls neither run hooks nor push
        // twice.
        if (!gameObject.activeInHierarchy)
            return;
        switch (state)
        {
            case EBulletState.Dead:
                ActionWhenDie ();
                break;
            case EBulletState.OutOfTime:
                ActionWhenOutOfTime ();
                break;
            default:
                break;
        }

        InitWhenDie ();
        Push ();
    }

    /// <summary>
    /// Adds AttackPower, as read now from the item, to that item's running damage total; a bullet
    /// without an item adds nothing.
    /// </summary>
    public virtual void TriggerCol ()
    {
        if (linkedItem != null)
            linkedItem.TotalDamageFromCurrentGame += AttackPower;
    }

    protected virtual void InitWhenDie ()
    {
        isNeedToForceNoDelay = false;
    }

    protected virtual void ActionWhenDie () { }
    protected virtual void ActionWhenOutOfTime () { }
    protected virtual bool isBulletAlive ()
    {
        // Leaving the area TankManager reports as visible ends the bullet, whatever its lifetime.
        if (!TankManager.Instance.CheckVisiable (transform.position))
            return false;

        // A negative lifeTime, the DataBullet default of -1, means no time limit.
        if (data.lifeTime < 0)
            return gameObject.activeInHierarchy;
        return gameObject.activeInHierarchy && data.lifeTime > currentLifeTime;
    }

    protected virtual IEnumerator IeBulletLifeCheck ()
    {
        // No timer runs for unlimited bullets, so currentLifeTime stays zero.
        if (data.lifeTime < 0)
            yield break;

        while (gameObject.activeInHierarchy)
        {
            currentLifeTime += Time.deltaTime;
            yield return null;
        }
    }
    #endregion Shooting

    public virtual void SetBulletScale (float scale = 1)
    {
        transform.localScale = Vector3.one * scale * baseScale;
    }

    public virtual void LookAt (Vector3 target)
    {
        transform.up = target;
    }
}
