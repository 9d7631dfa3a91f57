/*
 * Keeps one scene-wide instance that stores the zombie kill count in the saved player data and
 * posts level achievements to the AlsaVo user service. Writing ZombieKillCount clamps the value,
 * stores it through PlayerDataSaveManager and then runs PostLevelAchievement. That method posts
 * every kill threshold reached, and every stage threshold passed by ScoreCalculator's best stage
 * index.
 */
using UnityEngine;
using AlsaVo;

public class AchievementManager : MonoBehaviour
{
    private static AchievementManager instance;

    public static AchievementManager Instance { get { return instance; } }

    void Awake()
    {
        // A second copy is destroyed at once, so the static instance stays the first one awakened.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }
    public int ZombieKillCount
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.ZombieKillCount;
        }
        set
        {
            // With these arguments a negative value is stored as 0 and any other value is stored
            // unchanged; for example, -5 becomes 0 and 1200 stays 1200.
            PlayerDataSaveManager.Instance.PlayerData.ZombieKillCount = Mathf.Clamp(0, value, int.MaxValue);
            PostLevelAchievement();
        }
    }

    void Start()
    {

    }

    void PostLevelAchievement()
    {
        // Each check runs on its own, so a count of 20000 posts indices 0, 1 and 2 every time the
        // setter runs.
        if (ZombieKillCount >= 1000)
        {
            AlsaVo.User.PostLevelAchievement(0);
        }
        if (ZombieKillCount >= 5000)
        {
            AlsaVo.User.PostLevelAchievement(1);
        }
        if (ZombieKillCount >= 20000)
        {
            AlsaVo.User.PostLevelAchievement(2);
        }
        if (ZombieKillCount >= 100000)
        {
            AlsaVo.User.PostLevelAchievement(3);
        }
        if (ZombieKillCount >= 500000)
        {
            AlsaVo.User.PostLevelAchievement(4);
        }
        if (ZombieKillCount >= 1000000)
        {
            AlsaVo.User.PostLevelAchievement(5);
        }

        // Stage checks use strict greater-than, so a best stage index of 8 posts indices 6 and 7.
        var bestStage = ScoreCalculator.Instance.BestStageIndex;
        if (bestStage > 0)
        {
            AlsaVo.User.PostLevelAchievement(6);
        }
        if (bestStage > 7)
        {
            AlsaVo.User.PostLevelAchievement(7);
        }
        if (bestStage > 14)
        {
            AlsaVo.User.PostLevelAchievement(8);
        }
        if (bestStage > 18)
        {
            AlsaVo.User.PostLevelAchievement(9);
        }
    }
}
