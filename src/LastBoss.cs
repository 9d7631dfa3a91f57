/*
 * Drives a final boss that escalates with time alive. A life-time routine moves it through Idle,
 * AlmostMad and Mad, and each state tunes charge odds, speed, timing and colour. The chase routine
 * rolls for a charge at intervals: a flashing warning while it aims, then a dash. All distance
 * walked feeds a counter that drops a hazard every unit. A death by hits bumps BestPlanetIndex
 * when it is below 1 and posts score, game-end and boss-dead events.
 */
using System.Collections;
using UnityEngine;

public class LastBoss : IngameBoss
{
    #region Color

    [SerializeField]
    private Color[]     stateColors;
    private Color       madColor = Color.white;

    #endregion

    #region Mad
    [SerializeField]
    private AnimationHelper animationHelper;
    [SerializeField]
    private AnimationHelper pukerAnimationHelper;
    [SerializeField]
    private AnimationHelper patternAnimationHelper;

    /// <summary>
    /// The charge chance is 1 in madRunRate per check: 10 when Idle, 5 when AlmostMad and 1 when
    /// Mad, so a Mad boss charges at every check.
    /// </summary>
    private int     madRunRate = 10;
    private float   checkTimeToMad = 2f;
    [SerializeField]
    private float   timeToBecomeMad = 30f;
    [SerializeField]
    private float   madRunDelay = 2f;
    [SerializeField]
    private float   madRunTime = 1f;
    [SerializeField]
    private float   madSpeedRate = 1f;
    [SerializeField]
    private float   rotaionSpeed = 5f;

    private Coroutine colorWarningCor;

    [SerializeField]
    private SpriteRenderer  sr;

    [SerializeField]
    private Transform cuzMakePosTrs;

    /// <summary>
    /// The distance walked between two spawned hazards.
    /// </summary>
    private float cuzDistance = 1f;
    private float walkedDistance;
    /// <summary>
    /// Each time the total passes cuzDistance, the setter subtracts one unit, spawns one hazard and
    /// keeps the remainder. For example, 0.9 plus 0.3 makes 1.2, which spawns once and leaves 0.2.
    /// A single large step still spawns at most one hazard.
    /// </summary>
    private float WalkDistance
    {
        get
        {
            return walkedDistance;
        }
        set
        {
            walkedDistance = value;
            if(walkedDistance > cuzDistance)
            {
                walkedDistance -= cuzDistance;
                makeCuz();
            }
        }
    }
    private void makeCuz()
    {
        pukerAnimationHelper.PlayAnimationIndexThenPlayNextIndex(1,0);
        // Spawns a pooled CutenessNuclearFallout attack at cuzMakePosTrs and initializes it for
        // the current stage, while the puker animation plays index 1 and then returns to 0.
        IngameEnemyAttack cuz = ObjectPoolManager.Instance.GetIngameEnemyAttack((int)IngameEnemyName.CutenessNuclearFallout);
        cuz.transform.position = cuzMakePosTrs.position;
        cuz.Init(MonsterSpawnManager.Instance.CurrentStageIndex);
    }

    /// <summary>
    /// Chases the target every frame. Each time checkTimeToMad passes it rolls once, and on a hit
    /// the chase pauses until the whole charge finishes, because the charge coroutine is yielded.
    /// </summary>
    protected override IEnumerator IeMoveByTrs(Transform targetTrs)
    {

        animationHelper.PlayAnimationByIndex(0);
        float currentCheckTime = 0;

        while (gameObject.activeInHierarchy)
        {
            MoveByPos(targetTrs.position);

            currentCheckTime += Time.deltaTime;

            if(currentCheckTime > checkTimeToMad)
            {
                if (UnityEngine.Random.Range(0, madRunRate) == 0)
                {
                    yield return StartCoroutine(IeMoveToForward(targetTrs, madRunTime));
                }

                currentCheckTime = 0;
            }
            yield return null;
        }
    }

    public EBossState BossState
    {
        get
        {
            return bossState;
        }

        set
        {

            // Repeated assignments of the same state are ignored, so the per-frame writes in
            // IeLifeTimeCheck apply tuning and show the status banner only on a real change.
            // stateColors needs at least three entries.
            if (bossState == value) return;

            bossState = value;

            switch (bossState)
            {
                case EBossState.Idle:
                    madRunRate = 10;
                    madSpeedRate = 1f;
                    checkTimeToMad = 2f;
                    madRunDelay = 2.5f;
                    madColor = Color.white;
                    break;

                case EBossState.AlmostMad:
                    madRunRate = 5;
                    madSpeedRate = 1.2f;
                    checkTimeToMad = 1f;
                    madRunDelay = 1.8f;
                    madColor = stateColors[1];
                    NewInGameUIManager.Instance.lastBossStatus.Set(madColor, ConstValue.bossAlmostMadStateMsg);
                    break;

                case EBossState.Mad:
                    madRunRate = 1;
                    madSpeedRate = 1.8f;
                    checkTimeToMad = 0.5f;
                    madRunDelay = 1f;
                    madColor = stateColors[2];
                    NewInGameUIManager.Instance.lastBossStatus.Set(madColor,ConstValue.bossMadStateMsg);
                    break;

                // Dead zeroes the run rate and speed but keeps the previous check interval and run
                // delay.
                case EBossState.Dead:
                    madRunRate = 0;
                    madSpeedRate = 0;
                    madColor = Color.white;
                    break;
            }

            sr.color = madColor;
        }
    }

    protected override void MoveByPos(Vector3 moveTo)
    {
        base.MoveByPos(moveTo);

        // Adds the distance this speed would cover in the frame.
        WalkDistance += (move_speed * Time.deltaTime);
    }


    /// <summary>
    /// Starts at Null, so the first Init's assignment to Idle counts as a change and applies the
    /// Idle tuning.
    /// </summary>
    protected EBossState bossState = EBossState.Null;

    #region State With Timer

    private Coroutine lifeTimeCheckCor;
    private float currentLifeTime;

    /// <summary>
    /// The state is set and the life-time routine restarted before the base init, so time toward
    /// madness counts from zero on each spawn.
    /// </summary>
    public override void Init(int stage_index)
    {
        BossState = EBossState.Idle;
        if (lifeTimeCheckCor != null) StopCoroutine(lifeTimeCheckCor);
        lifeTimeCheckCor = StartCoroutine(IeLifeTimeCheck());

        base.Init(stage_index);
    }

    /// <summary>
    /// Phase one spends madRunDelay seconds turning toward the target while the colour warning and
    /// pattern animation play. Phase two dashes for runningTime.
    /// </summary>
    private IEnumerator IeMoveToForward(Transform targetTrs, float runningTime)
    {

        if (colorWarningCor != null) StopCoroutine(colorWarningCor);

        animationHelper.PlayAnimationByIndex(2);
        colorWarningCor = StartCoroutine(IeColorWarning(madRunDelay));
        float nowTime = 0;
        float maxTime = madRunDelay;

        patternAnimationHelper.gameObject.SetActive(true);
        patternAnimationHelper.PlayAnimationByIndex(0);

        while (nowTime < maxTime)
        {
            Vector3 moveTo = targetTrs.position - transform.position;
            transform.up = Vector3.Lerp(transform.up, moveTo, Time.deltaTime * rotaionSpeed);
            nowTime += Time.deltaTime;

            yield return null;
        }

        patternAnimationHelper.gameObject.SetActive(false);

        animationHelper.PlayAnimationByIndex(1);
        nowTime = 0;
        maxTime = runningTime;
        while (nowTime < maxTime && gameObject.activeInHierarchy)
        {

            nowTime += Time.deltaTime;

            // While visible, the boss dashes straight at 6 times move_speed scaled by
            // madSpeedRate; when Mad that is 1.8 × 6 = 10.8 times. Off-screen it steers hard
            // toward the target at half speed.
            if (TankManager.Instance.CheckVisiable(transform.position))
            {
                transform.Translate(transform.up * madSpeedRate * move_speed * 6f * Time.deltaTime, Space.World);

                WalkDistance += (move_speed * madSpeedRate * 6f * Time.deltaTime);
            }
            else
            {
                Vector3 moveTo = targetTrs.position - transform.position;
                transform.up = Vector3.Lerp(transform.up, moveTo, Time.deltaTime * rotaionSpeed * 5f);
                transform.Translate(transform.up * move_speed * 0.5f * Time.deltaTime, Space.World);

                WalkDistance += (move_speed * 0.5f * Time.deltaTime);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Four pulses to black and back each take 0.25 of the delay, so they sum to the full delay.
    /// With a delay of 2, each pulse takes 0.2 s to black and 0.3 s back.
    /// </summary>
    private IEnumerator IeColorWarning(float seconds)
    {
        yield return StartCoroutine(IeColorTo(Color.black, seconds * 0.1f));
        yield return StartCoroutine(IeColorTo(madColor, seconds * 0.15f));
        yield return StartCoroutine(IeColorTo(Color.black, seconds * 0.1f));
        yield return StartCoroutine(IeColorTo(madColor, seconds * 0.15f));
        yield return StartCoroutine(IeColorTo(Color.black, seconds * 0.1f));
        yield return StartCoroutine(IeColorTo(madColor, seconds * 0.15f));
        yield return StartCoroutine(IeColorTo(Color.black, seconds * 0.1f));
        yield return StartCoroutine(IeColorTo(madColor, seconds * 0.15f));

        colorWarningCor = null;
    }

    /// <summary>
    /// Lerps from the current colour with a growing fraction, so the target is reached by the end.
    /// The final assignment makes it exact even when a zero duration skips the loop.
    /// </summary>
    private IEnumerator IeColorTo(Color colorTo, float duration)
    {
        float nowTime = 0;
        float maxTime = duration;

        while (nowTime < maxTime)
        {
            nowTime += Time.deltaTime;

            sr.color = Color.Lerp(sr.color, colorTo, nowTime / maxTime);

            yield return null;
        }
        sr.color = colorTo;
    }

    /// <summary>
    /// Every frame maps time alive to a state. With timeToBecomeMad 30, 0–30 s is Idle, 30–60 s is
    /// AlmostMad and later is Mad. Once isDeadAlready is set, the state becomes Dead instead.
    /// </summary>
    private IEnumerator IeLifeTimeCheck()
    {
        currentLifeTime = 0f;

        while (gameObject.activeInHierarchy)
        {
            if(isDeadAlready== false)
            {
                if (currentLifeTime < timeToBecomeMad)
                {
                    BossState = EBossState.Idle;
                }
                else if (currentLifeTime < timeToBecomeMad * 2)
                {
                    BossState = EBossState.AlmostMad;
                }
                else
                {
                    BossState = EBossState.Mad;
                }
            }
            else
            {
                BossState = EBossState.Dead;
            }

            currentLifeTime += Time.deltaTime;
            yield return null;
        }

        lifeTimeCheckCor = null;
    }

    #endregion

    #endregion

    protected override void DestroySelf()
    {
        // The game's end also returns a live last boss to its pool; only a kill by hits beats it.
        if (!isDeadAlready)
        {
            base.DestroySelf();
            return;
        }

        if (PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex < 1)
        {
            PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex++;
        }
        // The explosion and its sound play only if the object is still active in the hierarchy.
        // The kill sound and the events are always posted.
        if (gameObject.activeInHierarchy)
        {
            AudioManager.Instance.PlaySfxByIndex(20);
            ShowEffect((int)EffectType.Explosion, transform, 1f);
        }

        AudioManager.Instance.PlaySfxByIndex((int)SFXType.Kill);
        EventManager.Instance.EventPost(GameEvent.Score, this);
        // Posting IngameEnd here makes listeners such as EquipableItem stop attacking and report
        // their damage.
        EventManager.Instance.EventPost(GameEvent.IngameEnd, this);
        EventManager.Instance.EventPost(GameEvent.LastBossDead, this);

        base.DestroySelf();
    }

    /// <summary>
    /// An empty override, so slow effects don't change this boss.
    /// </summary>
    public override void Slow(float slowRate, float duration)
    {
    }
}
