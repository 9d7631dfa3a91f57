/*
 * Player tank singleton. Setting HP updates the UI, and at 0 or below it marks the tank dead and
 * posts the game-end events. A GAME_START listener resets the dead and mad-time flags and takes
 * max HP from TankManager. Mad time is a boost usable once per game: three seconds at speed 2 with
 * the shield shown, then one second easing back to speed 1 while the shield fades. Each trigger
 * contact runs both units' collision handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IngameTank : BaseUnit
{
    static IngameTank instance;
    public static IngameTank Instance
    {
        get
        {
            return instance;
        }
    }

    bool isAlreadyUseMadTime;
    bool isMadTime;
    Collider2D lastCol;

    public override int Current_Hp
    {
        get
        {
            return base.Current_Hp;
        }

        set
        {
            base.Current_Hp = value;
            NewInGameUIManager.Instance.CurrentHp = value;

            if (base.Current_Hp <= 0)
            {
                isDeadAlready = true;
                // The damaged-by-trigger event goes out before GAME_END, and MonsterSpawnManager
                // ends the run when it receives that event.
                EventManager.Instance.EventPost(EventName.GAME_END_DAMAGED_BY_TRIGGER, this);
                EventManager.Instance.EventPost(EventName.GAME_END, this);
            }
        }
    }

    private void Awake()
    {
        // A second instance destroys only this component and leaves the first one as Instance.
        if (instance)
        {
            Destroy(this);
            return;
        }

        instance = this;

        Power = 0;
    }

    public override void GameEnd()
    {
        TankManager.Instance.DeadTank();
    }

    protected override void Start()
    {
        base.Start();
        EventManager.Instance.AddListener(EventName.GAME_START, new EventData(gameObject
            , (poster) => StartIngame()
            ));      
    }

    public void StartIngame()
    {
        isDeadAlready = false;
        isAlreadyUseMadTime = false;
        isMadTime = false;

        Max_Hp = TankManager.Instance.TankMaxHp;
        NewInGameUIManager.Instance.InitUI(Max_Hp);
    }

    public override void Damaged(int damage)
    {
        // Once the tank is dead, further hits play no effects and never reach the base damage.
        if (isDeadAlready)
        {
            return;
        }
        if (NewInGameUIManager.Instance)
        {
            NewInGameUIManager.Instance.TankDamagedEffect();
        }
        TankManager.Instance.PlayTankDamagedAnimation();
        AudioManager.Instance.PlaySfxByIndex((int)AudioName.SFX.TANK_DAMAGED);
        base.Damaged(damage);
       
    }

    public void StartMadTank()
    {
        // isAlreadyUseMadTime is only reset by StartIngame, so mad time runs once per game.
        if (isMadTime || isAlreadyUseMadTime)
        {
            return;
        }
        StartCoroutine(IeMadTank());
    }

    IEnumerator IeMadTank()
    {
        float nowTime = 0f;
        float madTime = 3f;

        float addSpeed = 2f;
        float firstSpeed = 1f;

        float firstAlpa = 0.5f;
        float lastAlpa = 0f;

        isMadTime = true;
        isAlreadyUseMadTime = true;

        TankManager.Instance.SetShildAlpa(firstAlpa);
        TankManager.Instance.SetShild(isMadTime);
        TankManager.Instance.SetTankSpeed(addSpeed);

        while (nowTime < madTime && isMadTime)
        {
            nowTime += Time.deltaTime;
            yield return null;
        }

        nowTime = 0;
        float exitTime = 1f;

        float currentSpeed = addSpeed;
        float currentAlpa = firstAlpa;
        
        while (nowTime < exitTime)
        {
            nowTime += Time.deltaTime;
            float rate = nowTime / exitTime;
            // Lerps from the previous frame's value rather than the start, with a rising rate, so
            // speed and alpha close in quickly and hit their targets when rate reaches 1. Example:
            // at rate 0.5, a speed of 2 drops to 1.5.
            currentSpeed = Mathf.Lerp(currentSpeed, firstSpeed, rate);
            TankManager.Instance.SetTankSpeed(currentSpeed);

            currentAlpa = Mathf.Lerp(currentAlpa, lastAlpa, rate);
            TankManager.Instance.SetShildAlpa(currentAlpa);
            yield return null;
        }

        isMadTime = false;

        TankManager.Instance.SetShild(isMadTime);
        TankManager.Instance.SetTankSpeed(firstSpeed);
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        BaseUnit col = collision.GetComponent<BaseUnit>();
        if (col != null)
        {
            col.ColliderTrigger(this);
            ColliderTrigger(col);
        }
        // Recorded for every trigger, including ones without a BaseUnit.
        lastCol = collision;

    }

    public override void ColliderTrigger(BaseUnit unit)
    {
        // Any unit that is not a boss is removed through DestroySelf as an IngameEnemy; bosses get
        // no response here.
        if (!(unit is IngameBoss))
        {
            (unit as IngameEnemy).DestroySelf(false);
        }
    }
}
