/*
 * Persistent singleton that holds the game's object pools and pool groups, set up in the scene.
 * The first instance survives scene loads and fills equipablePools; later copies destroy
 * themselves in Awake. Helper methods pop an object from a pool and return its component.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
    private static ObjectPoolManager instance;

    public ObjectPool draggingItemPool;

    public ObjectPool mainGunPool;
    public ObjectPool arrowWarningPool;

    public PoolGroup gunGroup;
    public PoolGroup bulletGroup;

    public PoolGroup enemyGroup;
    public PoolGroup bossGroup;
    public PoolGroup enemyAttackGroup;

    [Space]
    public PoolGroup effectGroup;

    public static ObjectPoolManager Instance
    {
        get
        {
            return instance;
        }
    }

    public Dictionary<ItemType, ObjectPool> equipablePools = new Dictionary<ItemType, ObjectPool>();

    private void Awake()
    {
        // A second manager, for example from reloading a scene that contains one, is destroyed at
        // once so Instance stays the first one.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
        InitEquipablePools();
    }

    void InitEquipablePools()
    {
        // Only MainGun has a pool here; a lookup of any other ItemType in this dictionary has no
        // entry.
        equipablePools.Add(ItemType.MainGun, mainGunPool);
    }

    public WarningArrow PopArrowWarning()
    {
        return arrowWarningPool.PopObject().GetComponent<WarningArrow>();
    }

    public IngameEnemyAttack GetIngameEnemyAttack(int index)
    {
        // index picks a pool by its position in the group's array, so it must be within the pools
        // array length.
        return enemyAttackGroup.pools[index].PopObject().GetComponent<IngameEnemyAttack>();
    }
}
