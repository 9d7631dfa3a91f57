/*
 * Boss variant of the enemy that draws its hit points on the in-game boss bar and dies once per
 * spawn. Its Current_Hp setter replaces the enemy one, so a boss death posts BOSS_KILLED instead
 * of stage progress. Coins are paid only when the boss was not flagged by a hit from a unit at
 * int.MaxValue power. Init loads boss stats for the stage and starts the chase toward the tank.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.TextCore;

public class IngameBoss : IngameEnemy
{
    public int rewardDia;

    public Image hpFillImage;

    // UI
    public NewInGameUIManager uiManager;

    // 커먼탱크에 맞았을 때
    protected bool isDeadByTankHit;

    public override int Current_Hp
    {
        get
        {
            return base.Current_Hp;
        }
        set
        {
            // Skips the enemy setter, and every change redraws the bar through uiManager,
            // including the Max_Hp refill in Init.
            current_hp = value;

            if (current_hp > 0)
            {
                isDeadAlready = false;
            }

            // UI Update
            uiManager.EnemyView.UpdateUI(current_hp, Max_Hp, uiManager.bossColor);

            // 한번만 사망하도록
            if (current_hp <= 0 && !isDeadAlready)
            {
                isDeadAlready = true;

                if (!isDeadByTankHit)
                {
                    // 보스 사망 -> 리바이브 때 사용
                    EventManager.Instance.EventPost(GameEvent.BOSS_KILLED, this);
                }

                // Pays coins only when the boss was not flagged by the maximum-power hit.
                DestroySelf(!isDeadByTankHit);
            }
        }
    }

    public override void ColliderTrigger(BaseUnit unit)
    {
        if (isDeadAlready || isDeadByTankHit)
        {
            return;
        }

        // Sfx Play
        AudioManager.Instance.PlaySfxByIndex((int)ESfxList.BOSS_DAMAGED);
        
        if (!isDeadByTankHit)
        {
            // The flag is set when the other unit's Power reaches int.MaxValue. The base call then
            // damages that other unit by the boss's Power.
            isDeadByTankHit = unit.Power >= int.MaxValue;
        }

        base.ColliderTrigger(unit);
    }

    public override void Init(int stage_index)
    {
        isDeadByTankHit = false;
        // Sets uiManager, which the Max_Hp refill below reads, so this must come first.
        ShowHpView();
        IsAlreadyStartDestroy = false;

        move_speed = firstMoveSpeed;
        StageData data = DataManager.Instance.GetStageData(stage_index);
        Max_Hp = data.boss_Hp;
        Power = data.boss_Dmg;
        rewardCoin = data.boss_RewardCoin;
        MoveByTrs(IngameTank.Instance.transform);
    }

    private void ShowHpView()
    {
        uiManager = NewInGameUIManager.Instance;
        uiManager.PlayBossTextAnim(true);
    }

    // Usage : Effect
    protected override void DestroySelf()
    {
        if (gameObject.activeInHierarchy)
        {
            ShowEffect((int)EEffectState.EXPLOSION_BOSS, transform);
        }

        CameraController.Instance.ShakeEffect(1.5f);
        AudioManager.Instance.PlaySfxByIndex((int)ESfxList.BOSS_DEAD);





        // The base is the enemy version, which adds the enemy explosion, its sound, ENEMY_KILLED
        // and the pool push.
        base.DestroySelf();
    }

    public override void Slow(float slowRate, float duration)
    {
        // Keeps the speed factor at 0.8 or more, e.g. a 0.5 slow becomes 0.8.
        slowRate = Mathf.Max(slowRate, 0.8f);

        base.Slow(slowRate, duration);
    }

} // end class
