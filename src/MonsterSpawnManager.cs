/*
 * Drives enemy spawning and stage progression for a run. GAME_START restarts two coroutines. One
 * spawns a pooled enemy each time EnemyMakeDelay elapses. The other waits until the destroy count
 * reaches ConstValue.goal_destroy_number and then spawns the stage boss. BOSS_DESTROY advances the
 * stage and starts a new wait. Either end event stores the stage as the best and resets the stage,
 * the count and the UI. Spawn sides rotate through the four screen edges, and a line wave is added
 * every so many spawns.
 */
using System.Collections;
using UnityEngine;

using System.Collections.Generic;

public class MonsterSpawnManager : MonoBehaviour
{
    static MonsterSpawnManager instance;
    public static MonsterSpawnManager Instance
    {
        get
        {
            return instance;
        }
    }
    Camera mainCamera;
    int current_destroy_number;
    int stageCount = 100;
    public GameObject lastBossAnimationParentObj;

    /// <summary>
    /// Enemies spawned here. Destroy events that carry a poster remove it from the list, and
    /// spawning pauses while more than 200 are listed.
    /// </summary>
    public List<Component> ingameEnemies = new List<Component>();

    EventData enemyDestoryEvent;

    int current_stage_index;

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(this);
            return;
        }

        instance = this;

        mainCamera = Camera.main;
    }

    public int CurrentDestroyNumber
    {
        get { return current_destroy_number; }
        set 
        { 
            current_destroy_number = Mathf.Clamp(value, 0, ConstValue.goal_destroy_number);
        }
    }

    /// <summary>
    /// Stage rewards come from DataManager's data for the current stage index.
    /// </summary>
    public int CurrentPlusCoin
    {
        get
        {
            return DataManager.Instance.GetStageData(CurrentStageIndex).base_rewardCoin;
        }
    }

    public int CurrentZombiePlusScore
    {
        get
        {
            return DataManager.Instance.GetStageData(CurrentStageIndex).base_rewardScore;
        }
    }

    public int CurrentBossPlusScore
    {
        get
        {
            return DataManager.Instance.GetStageData(CurrentStageIndex).boss_RewardScore;
        }
    }
    
    const float defaultEnemySpawnDelay = 0.2f;
    const string waveTextForm = "{0} / {1}";
    float enemyMakeDelay = defaultEnemySpawnDelay;
    

    private void Start()
    {
        EnemyMakeDelay = defaultEnemySpawnDelay;

        stageCount = DataManager.Instance.GetStageCount();
        // One handler serves both destroy events: a poster is removed from the list, and no poster
        // adds one to the destroy count.
        enemyDestoryEvent = new EventData(gameObject,
           (poster) =>
           {
               EnemyDestroy(poster);
           });

        EventManager.Instance.AddListener(EventName.ENEMY_DESTROY, enemyDestoryEvent);
        EventManager.Instance.AddListener(EventName.ENEMY_DESTROY_ALL, enemyDestoryEvent);

        EventManager.Instance.AddListener(EventName.BOSS_DESTROY, new EventData(gameObject
            , (poster) => EventListenBossDestory()
            ));

        EventManager.Instance.AddListener(EventName.GAME_START, new EventData(gameObject
            , (poster) => StartIngame()
            ));

        EventManager.Instance.AddListener(EventName.GAME_END_EXIT, new EventData(gameObject
            , (poster) => EndIngame()
            ));

        EventManager.Instance.AddListener(EventName.GAME_END_DAMAGED_BY_TRIGGER, new EventData(gameObject
            , (poster) => EndIngame()
            ));           
    }

    public void EventListenBossDestory()
    {
        StartWave();
        AudioManager.Instance.PlaySfxByIndex((int)AudioName.SFX.BOSS_DESTROYED_REPEATLY);
    }

    public int CurrentStageIndex
    {
        get
        {
            return current_stage_index;
        }
        // Clamped to the last stage. Reaching the best stage so far sets the spawn delay
        // back to the default of 0.2 seconds.
        set
        {
            current_stage_index = Mathf.Clamp(value, 0, stageCount - 1);
            if (current_stage_index >= ScoreCalculator.Instance.BestStageIndex)
            {
                SetEnemyMakeDelay(1);
            }
        }
    }

    public float EnemyMakeDelay
    {
        get
        {
            return enemyMakeDelay;
        }
        set
        {
            enemyMakeDelay = value;
        }
    }

    public void SetEnemyMakeDelay(int multiTime)
    {
        EnemyMakeDelay = defaultEnemySpawnDelay / multiTime;
    }

    public void StartIngame()
    {
        // Stopping first keeps a restart from running two spawn loops or two wave waits at once.
        StopAllCoroutines();
        lastStartWaveTime = Time.time;
        StartCoroutine(IeStartWave());
        StartCoroutine(IeMakeEnemy());
        UpdateEnemyViewUI();
    }

    void EndIngame()
    {
        // Stored before the reset below sets the stage back to 0.
        ScoreCalculator.Instance.BestStageIndex = CurrentStageIndex;
        StopAllCoroutines();
        StartCoroutine(IeResetAllData());
    }

    IEnumerator IeResetAllData()
    {
        CurrentStageIndex = 0;
        current_destroy_number = 0;

        UpdateEnemyViewUI();

        NewInGameUIManager.Instance.CurrentWave = 0;
        yield return null;
    }

    void StartWave()
    {
        CurrentStageIndex++;
        NewInGameUIManager.Instance.CurrentWave = CurrentStageIndex;

        // Each wave wait zeroes the destroy count when it starts, so the count restarts for the
        // new stage.
        StartCoroutine(IeStartWave());
        UpdateEnemyViewUI();
    }

    void EnemyDestroy(Component poster = null)
    {
        if (poster != null)
        {
            if (ingameEnemies.Contains(poster))
            {
                ingameEnemies.Remove(poster);
            }
        }
        else
        {
            // Clamped so the count stops at the goal, which is the condition that releases
            // IeStartWave.
            current_destroy_number = Mathf.Clamp(current_destroy_number + 1, 0, ConstValue.goal_destroy_number);
        }

        if (current_destroy_number < ConstValue.goal_destroy_number)
        {
            UpdateEnemyViewUI();
        }
    }

    void UpdateEnemyViewUI()
    {
        if (current_destroy_number == 0)
        {
            NewInGameUIManager.Instance.PlayBossTextAnim(false);
        }

        NewInGameUIManager.Instance.CurrentClearCount = current_destroy_number;
    }

    IEnumerator IeMakeEnemy()
    {
        float nowTime = 0f;

        while (true)
        {
            // Checked before the frame time is added, so at most one enemy spawns per frame
            // however small the delay. At 0.2 s and 60 fps, that is about one spawn every 13
            // frames.
            if (nowTime > EnemyMakeDelay)
            {
                MakeEnemy();
                nowTime = 0f;
            }

            nowTime += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator IeStartWave()
    {
        current_destroy_number = 0; 
        // Polled every frame until EnemyDestroy's clamped count reaches the goal.
        while(current_destroy_number < ConstValue.goal_destroy_number)
        {
            yield return null;
        }
        AudioManager.Instance.PlaySfxByIndex((int)AudioName.SFX.WARNING);

        MakeBoss();
    }

    public void MakeEnemy()
    {
        if(ingameEnemies.Count > 200)
        {
            return;
        }

        int type = 0;

        if(CurrentStageIndex > 5)
        {
            // From stage 6 on, Random.Range(0, 10) picks one of ten integers, so type 1 comes up
            // one time in ten.
            type = (Random.Range(0, 10) == 0) ? 1 : 0;
        }

        IngameEnemy ingameEnemy = ResourceManager.Instance.GetEnemyFromPool(type);
        // The side is read before RandPosType advances, so spawns cycle top, bottom, right, left.
        ingameEnemy.transform.position = GetRandomPosV();
        RandPosType++;
        ingameEnemy.Init(CurrentStageIndex);
        ingameEnemies.Add(ingameEnemy);
    }

    public void MakeBoss()
    {
        IngameEnemy ingameEnemy = ResourceManager.Instance.GetBossFromPool(CurrentStageIndex);
        Vector3 showPos = Vector3.zero;
        // Viewport (0, 1) is the top-left corner, so the boss appears there and the warning arrow
        // points along the line from the world origin to it.
        ingameEnemy.transform.position = showPos = GetTopPos();
        ingameEnemy.Init(CurrentStageIndex);

        Vector3 showDir = (showPos - Vector3.zero).normalized;

        NewInGameUIManager.Instance.warningBackGroup.ShowWarningBack(WarningBackGroup.EViewDir.LEFT, 2.5f);
        NewInGameUIManager.Instance.warningBackGroup.ShowWarningBack(WarningBackGroup.EViewDir.TOP, 2.5f);
        ShowWarningMark(showPos, showDir, Color.red);
    }

    int randPosType;
    int RandPosType
    {
        get
        {
            return randPosType;
        }
        set
        {
            randPosType = value;

            // Example: stage 20 gives 50 - 10 = 40, so every 40th spawn adds a line wave. From
            // stage 80 on, the value bottoms out at 10.
            int lineMakeNumber = Mathf.Clamp(50 - (CurrentStageIndex / 2), 10, 50);
            if (randPosType % lineMakeNumber == 0)
            {
                MakeLineWave();
            }
        }
    }

    public Vector3 GetRandomPosV()
    {
        return GetPosVectorByIndex(randPosType % 4);
    }

    public Vector3 GetPosVectorByIndex(int index = 0)
    {
        Vector3 posV;
        // Index 0 is the top edge, 1 the bottom, 2 the right and 3 the left, each at a random
        // point along that edge; other values fall back to the top.
        switch (index)
        {
            case 0:
                posV = new Vector3((Random.Range(0f, 1f)), 1f, 0f);
                break;
            case 1:
                posV = new Vector3((Random.Range(0f, 1f)), 0f, 0f);
                break;
            case 2:
                posV = new Vector3(1f, (Random.Range(0f, 1f)), 0f);
                break;
            case 3:
                posV = new Vector3(0f, (Random.Range(0f, 1f)), 0f);
                break;
            default:
                posV = new Vector3((Random.Range(0f, 1f)), 1f, 0f);
                break;
        }

        posV = mainCamera.ViewportToWorldPoint(posV);
        // Depth is dropped so spawns sit on the z = 0 plane.
        posV.z = 0;

        return posV;
    }

    public Vector3 GetTopPos()
    {
        Vector3 posV;

        posV = Vector3.up;

        posV = mainCamera.ViewportToWorldPoint(posV);
        posV.z = 0;

        return posV;
    }

    void MakeBigWave(int enemyAmount = 20)
    {
        for (int i = 0; i < enemyAmount; i++)
        {
            MakeEnemy();
        }
    }

    void MakeLineWave()
    {
        // The second argument is an integer from 4 to 11; the third grows with the stage but stays
        // within 3 to 10.
        enemyPatternSpawner.MakeLineWave(CurrentStageIndex
        , Random.Range(4, 12)
        , Mathf.Clamp(1 + CurrentStageIndex, 3, 10)
            );
    }

    void MakeTornadoWave()
    {
        enemyPatternSpawner.MakeTornadoWave(CurrentStageIndex
            , 20 + CurrentStageIndex
            , 5 + CurrentStageIndex
            , 0.1f
            );
    }

    void MakeEnemy(Vector3 specificPos)
    {
        // Always type 0 and placed at the exact position given, without the 200 cap or the side
        // rotation of the other overload.
        IngameEnemy ingameEnemy = ResourceManager.Instance.GetEnemyFromPool(0);
        ingameEnemy.transform.position = specificPos;
        ingameEnemy.Init(CurrentStageIndex);

        ingameEnemies.Add(ingameEnemy);
    }

    public EnemyPatternSpawner enemyPatternSpawner;

    public void ShowWarningMark(Vector3 showPos, Vector3 dir, Color color)
    {
        ObjectPoolManager.Instance.PopArrowWarning().InitWarning(showPos, dir, 2.5f, color);
    }

    float lastStartWaveTime;
    float currentStartWaveTime;
}
