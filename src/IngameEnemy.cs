/*
 * Enemy that chases the tank, pays coins when killed by a hit, and returns to its pool a few
 * frames after death. Init loads stage stats, and setting Max_Hp refills hit points and clears the
 * dead flag. MoveByTrs starts a per-frame chase that runs while the tank lives. When hit points
 * first reach zero it posts stage progress and calls DestroySelf(true); BOMB, GAME_END and
 * BOSS_KILLED also end it. DestroySelf(bool) acts once per spawn and delays the effect, sound,
 * ENEMY_KILLED post and pool push by a random 0 to 19 frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngameEnemy : BaseUnit
{
    public float move_speed;

    [SerializeField]
    protected float firstMoveSpeed;


    public int hp_eff;
    public int power_eff;
    protected int rewardCoin;

    int randomPushFrame;
    protected bool IsAlreadyStartDestroy;

    protected Coroutine moveToCor;
    Coroutine slowCor;


    // 코인, 스테이지 진행률 보여주기
    protected virtual int RewardCoin
    {
        get
        {
            return rewardCoin;
        }
    }

    public override int Current_Hp
    {
        get
        {
            return base.Current_Hp;
        }
        set
        {
            base.Current_Hp = value;

            // Only the first drop to zero or below counts; the dead flag stays set until Init
            // refills hit points.
            if (!isDeadAlready && current_hp <= 0)
            {
                isDeadAlready = true;
                EventManager.Instance.EventPost(GameEvent.STAGE_PROGRESS_UP);
                DestroySelf(true);
            }
        }
    }

    public override void GameEnd()
    {
        // Ends without paying coins.
        DestroySelf(false);
    }

    protected override void Start()
    {
        // Random.Range with ints excludes the top, so the delay is 0 to 19 frames.
        randomPushFrame = Random.Range(0, 20);

        base.Start();

        // Captures the inspector speed so Init can reset to it.
        firstMoveSpeed = move_speed;

        EventData ed = new EventData(gameObject, poster =>
        {
          GameEnd();
        });

        // The base Start also registers GAME_END, and a second call returns at the DestroySelf
        // guard.
        EventManager.Instance.AddListener(GameEvent.BOMB, ed);

        EventManager.Instance.AddListener(GameEvent.GAME_END, ed);

        EventManager.Instance.AddListener(GameEvent.BOSS_KILLED, new EventData(gameObject, poster =>
        {
            BossDestroy();
        }));
        
        
    }

    public void BossDestroy()
    {
        // Counts as a hit kill, so coins are paid.
        DestroySelf(true);
    }

    protected override void DestroySelf()
    {
        if (gameObject.activeInHierarchy)
        {
            ShowEffect((int)EEffectState.EXPLOSION_ENEMY, transform, 0.5f);
        }

        AudioManager.Instance.PlaySfxByIndex((int)ESfxList.ANIMAL_CRY);

        EventManager.Instance.EventPost(GameEvent.ENEMY_KILLED, this);

        base.DestroySelf();
    }


    public virtual void DestroySelf(bool IsDestroyByHit)
    {
        if (IsAlreadyStartDestroy)
        {
            return;
        }

        // Set before the delay so any call during the wait returns above.
        IsAlreadyStartDestroy = true;

        if (IsDestroyByHit)
        {
            CoinCalculator.Instance.RewardCoinFromGame += RewardCoin;
        }

        // Spreads pool pushes across frames; with randomPushFrame 7, the push happens on the
        // seventh frame after.
        StartCoroutine(IeDestroySefInRandomFrame());
    }

    IEnumerator IeDestroySefInRandomFrame()
    {
        for (int i = 0; i < randomPushFrame; i++)
        {
            yield return null;
        }
        DestroySelf();
    }

    // 초기화하기
    public virtual void Init(int stage_index)
    {
        IsAlreadyStartDestroy = false;
        // A slow stopped by the pool never cleared its handle.
        slowCor = null;

        move_speed = firstMoveSpeed;
        StageData data = DataManager.Instance.GetStageData(stage_index);
        Max_Hp = data.base_hp;
        Power = data.base_power;
        rewardCoin = data.base_rewardCoin;
        // Starts the chase; an enemy that is not active in the hierarchy does not move.
        MoveByTrs(IngameTank.Instance.transform);
    }

    protected virtual void MoveByTrs(Transform targetTrs)
    {
        // Unity cannot start a coroutine on an inactive object.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (moveToCor != null)
        {
            StopCoroutine(moveToCor);
        }

        moveToCor = StartCoroutine(IeMoveByTrs(targetTrs));
    }

    // IEnumerator -> Update 고려
    protected virtual IEnumerator IeMoveByTrs(Transform targetTrs)
    {
        // 코드를 실행시키며 Update 와 같은 역할
        while (TankManager.Instance.IsTankAlive)
        {
            MoveByPos(targetTrs.position);
            yield return null;
        }
    }

    protected virtual void MoveByPos(Vector3 moveTo)
    {
        Vector3 moveDirection = moveTo - transform.position;
        // Turns the enemy to face the target, then steps along that facing; e.g. speed 2 at 0.02 s
        // per frame moves 0.04 units.
        transform.up = moveDirection;

        transform.Translate(transform.up * move_speed * Time.deltaTime, Space.World);
    }

    public override void Damaged(int damage)
    {
        base.Damaged(damage);
    }

    public virtual void SetMoveDirection(Vector3 _moveDirection)
    {
    }

    public virtual void Slow(float slowRate, float duration)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // A slow that is already running blocks new ones until it ends.
        if (slowCor == null)
        {
            slowCor = StartCoroutine(IeSlow(slowRate, duration));
        }
    }

    IEnumerator IeSlow(float slowRate, float duration)
    {
        float nowTime = 0;
        float maxTime = duration;
        // Speed at the start of the slow, restored when it ends; e.g. 4 at rate 0.5 runs at 2
        // meanwhile.
        float speedBeforeSlow = move_speed;

        while (nowTime < maxTime && gameObject.activeInHierarchy)
        {
            // The start speed times slowRate for the whole duration.
            move_speed = speedBeforeSlow * slowRate;
            nowTime += Time.deltaTime;
            yield return null;
        }

        move_speed = speedBeforeSlow;
        slowCor = null;

    }




} // end class
