/*
 * Keeps the current game's score and kill counts, and saves best score and best stage in the saved
 * player data. Start subscribes to game events: start resets the counters, each kill adds the
 * spawn manager's current score bonus, and game end or sudden game over sends the totals to the
 * game-over panel. A new best score is saved and posted to a leaderboard. Past stage index 1, a
 * one-time store review prompt may appear.
 */
using UnityEngine;
using UnityEngine.UI;


using AlsaVo;

/// <summary>
/// Keeps the current score and per-game kill counts. Best score and best stage live
/// in saved player data.
/// </summary>
public class ScoreCalculator : MonoBehaviour
{
    static ScoreCalculator instance;
    [SerializeField] private RankView[] rankViews;
    int currentScore = 0;

    public static ScoreCalculator Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Later copies are destroyed, so Instance stays the first ScoreCalculator.
    /// </summary>
    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }

    public int BestStageIndex
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.BestStageIndex;
        }
        set
        {
            // Negatives become 0, and the saved value only goes up: with 3 saved, setting 2 keeps
            // 3 and setting 5 saves 5.
            value = Mathf.Clamp(value, 0, int.MaxValue);
            if (value > BestStageIndex)
            {
                PlayerDataSaveManager.Instance.PlayerData.BestStageIndex = value;
            }
        }
    }

    public int CurrentZombieKillCount { get; set; } = 0;

    public int CurrentBossKillCount { get; set; } = 0;

    public int BestScore
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.BestScore;
        }
        set
        {
            // Each set posts UpdateRank, even when the value has not changed.
            PlayerDataSaveManager.Instance.PlayerData.BestScore = Mathf.Clamp(value, 0, int.MaxValue);
            EventManager.Instance.EventPost(EVENT_TYPE.UpdateRank, this);
        }
    }

    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.StartGame, new EventData(gameObject, (poster) =>
        {
            currentScore = 0;
            UpdateScorePanel();
            CurrentZombieKillCount = 0;
            CurrentBossKillCount = 0;
        }));
        EventManager.Instance.AddListener(EVENT_TYPE.EndGame, new EventData(gameObject, (poster) =>
        {
            EventListenGameOver();
        }));
        EventManager.Instance.AddListener(EVENT_TYPE.SuddenGameOver, new EventData(gameObject, (poster) =>
        {
            EventListenGameOver();
        }));
        EventManager.Instance.AddListener(EVENT_TYPE.Killed, new EventData(gameObject, (poster) =>
        {
            CurrentScore += MonsterSpawnManager.Instance.CurrentZombiePlusScore;
            CurrentZombieKillCount++;
            UpdateScorePanel();
        }));
        EventManager.Instance.AddListener(EVENT_TYPE.BossKilled, new EventData(gameObject, (poster) =>
        {
            CurrentScore += MonsterSpawnManager.Instance.CurrentBossPlusScore;
            CurrentBossKillCount++;

            // A boss kill also counts as a zombie kill, so the zombie count includes bosses.
            CurrentZombieKillCount++;
            UpdateScorePanel();
        }));
    }

    public int CurrentScore
    {
        get
        {
            return currentScore;
        }
        set
        {
            // Scores below 0 are raised to 0.
            currentScore = Mathf.Clamp(value, 0, int.MaxValue);
        }
    }

    void OpenMarketUrl()
    {
        Application.OpenURL("market://details?id=com.example.tankgame");
        // Marks the user as reviewed so RequestReview does not ask again.
        Init.IsUserReviewed = true;
    }

    void RequestReview()
    {
        // Asks at most once, while Init has the user neither reviewed nor already asked; the flag
        // is set before the alert shows.
        if (!Init.IsUserReviewed && !Init.IsUserRequestReview)
        {
            Init.IsUserRequestReview = true;
            AlertManager.Instance.CallbackAlert(ConstValue.plzReview, ConstValue.okReview, OpenMarketUrl, ConstValue.noReview, null);
        }
    }

    void EventListenGameOver()
    {
        // Score and best are read before the compare step may change the best, so the panel shows
        // the earlier best beside the new score.
        int score = currentScore;
        int bestScore = BestScore;
        AchievementManager.Instance.ZombieKillCount += CurrentZombieKillCount;
        bool isRecordBest = CompareBestScoreThenChangeBestScore();

        GameOverUIManager.Instance.UpdateScorePanel(
             score,
             bestScore,
             CurrentZombieKillCount,
             CurrentBossKillCount,
             isRecordBest
        );

        // The review prompt is offered only after the best stage index passes 1.
        if (BestStageIndex > 1)
        {
            RequestReview();
        }
    }

    public virtual int GetTotalValueFromThisGame()
    {
        return currentScore;
    }

    int GetCurrentScore()
    {
        return currentScore;
    }

    void UpdateScorePanel()
    {
        NewInGameUIManager.Instance.Score = GetCurrentScore();
    }

    bool CompareBestScoreThenChangeBestScore()
    {
        int bestValue = Instance.BestScore;
        // The score must be strictly higher: with 500 scored and a best of 500 nothing changes,
        // and the result is false.
        bool isRecordBest = CurrentScore > bestValue;
        if (isRecordBest)
        {
            BestScore = CurrentScore;
            // 리더보드 갱신 
            User.PostLeaderboard(0, BestScore);
        }
        return isRecordBest;
    }
}
