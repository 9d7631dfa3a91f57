/*
 * Singleton that hands out enemies and bosses. It gives either prefabs loaded once from Resources
 * and cached by number, or instances popped from ObjectPoolManager's enemy and boss pool groups.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    static ResourceManager instance;
    public static ResourceManager Instance
    {
        get
        {
            return instance;
        }
    }

    const string ENEMY_PREFAB_PATH = "prefabs/enemy/{0}";
    const string BOSS_PREFAB_PATH = "prefabs/boss/{0}";

    Dictionary<int, IngameEnemy> enemyObjs;
    Dictionary<int, IngameBoss> bossObjs;

    private void Awake()
    {
        if (instance)
        {
            Destroy(this);
            return;
        }

        instance = this;

        enemyObjs = new Dictionary<int, IngameEnemy>();
        bossObjs = new Dictionary<int, IngameBoss>();
    }

    public IngameEnemy GetEnemy(int type)
    {
        if (!enemyObjs.ContainsKey(type))
        {
            // Loaded on the first request only. A failed load is cached too, so that type keeps
            // returning null.
            enemyObjs.Add(type, Resources.Load<IngameEnemy>(string.Format(ENEMY_PREFAB_PATH, type)));
        }

        return enemyObjs[type];
    }

    public IngameEnemy GetBoss(int index)
    {
        if(!bossObjs.ContainsKey(index))
        {
            bossObjs.Add(index, Resources.Load<IngameBoss>(string.Format(BOSS_PREFAB_PATH, index)));
        }

        return bossObjs[index];
    }

    public IngameEnemy GetEnemyFromPool(int type)
    {
        PoolGroup monsterPoolGroup = ObjectPoolManager.Instance.enemyGroup;

        // Out-of-range types are clamped: with three pools, type 5 uses pool 2 and -1 uses pool 0.
        int modifyType = Mathf.Clamp(type, 0, monsterPoolGroup.pools.Length-1);

        return monsterPoolGroup.pools[modifyType].PopObject().GetComponent<IngameEnemy>();
    }

    int lastBossIndex = 3;
    public IngameEnemy GetBossFromPool(int index)
    {
        PoolGroup monsterPoolGroup = ObjectPoolManager.Instance.bossGroup;
        // The pool is chosen by the stage's boss index from DataManager, not by the stage index
        // itself.
        int pureBossIndex = DataManager.Instance.GetStageData(index).boss_Index;

        // Boss index 3 also switches on the spawn manager's last-boss animation parent.
        if(pureBossIndex == lastBossIndex)
        {
            MonsterSpawnManager.Instance.lastBossAnimationParentObj.SetActive(true);
        }

        return monsterPoolGroup.pools[pureBossIndex].PopObject().GetComponent<IngameBoss>();
    }
}
