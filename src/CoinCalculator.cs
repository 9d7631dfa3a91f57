/*
 * Tracks the coins earned in one game run and, when the run ends, works out the reward, an
 * optional doubling and a lucky multiplier, then passes the three figures to the game-over coin
 * panel. Start subscribes to the game-start, game-end and forced-end events, and both end events
 * run the same code. The start handler resets the run total and takes a snapshot of the best
 * score, and the end handler reads both. The three public getters derive every figure from
 * endCoin, startCoin and luckyCoinTime, so they are only meaningful after an end event.
 */
using UnityEngine;

/// <summary>
/// 코인 양 관리 매니저
/// </summary>
public class CoinCalculator : MonoBehaviour {
    private static CoinCalculator instance;
    private bool isCheckBestScoreChange;

    public static CoinCalculator Instance {
        get { return instance; }
    }
    private void Awake() {
        // A second instance destroys its own GameObject at once, so Instance keeps pointing at the
        // first one.
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }
    private void Start() {
        EventManager.Instance.AddListener(ConstValue.EventInGameStart, new EventData(gameObject, (poster) => {
            EventGameStart();
        }));
        EventManager.Instance.AddListener(ConstValue.EventInGameEnd, new EventData(gameObject, (poster) => {
            EventGameEnd();
        }));
        EventManager.Instance.AddListener(ConstValue.EventInGameForcedEnd, new EventData(gameObject, (poster) => {
            EventGameEnd();
        }));
    }

    // 한 게임에서 얻는 총 코인 합
    private int rewardCoinFromGame;
    public int RewardCoinFromGame {
        get { return rewardCoinFromGame; }
        set {
            // Negative values become 0, so subtracting more than has been earned floors the total
            // at zero.
            value = Mathf.Clamp(value, 0, int.MaxValue);
            rewardCoinFromGame = value;
        }
    }
    private int startCoin;
    private int endCoin;
    private int startBestScore;
    private int luckyCoinTime = 2;

    /// <summary>
    /// 게임 시작
    /// </summary>
    private void EventGameStart() {
        RewardCoinFromGame = 0;
        startCoin = 0;
        // The best score is captured before play, so at game end it can be compared against
        // CurrentScore without being affected by a best score that changed during the run.
        startBestScore = ScoreCalculator.Instance.BestScore;
    }

    /// <summary>
    /// 게임 종료
    /// </summary>
    private void EventGameEnd() {
        endCoin = RewardCoinFromGame;

        // 코인 버프 활성화시 보상 코인 2배로 증가
        if (PlayerDataSaveManager.Instance.PlayerData.IsCoinDouble) {
            endCoin *= 2;
        }

        // Beating the starting best score always gives x4. Otherwise Random.Range with int
        // arguments excludes 11 and yields 0..10: 0–3 gives x2 (4 of 11), 4–7 gives x3 (4 of 11),
        // 8–10 gives x4 (3 of 11).
        if(startBestScore < ScoreCalculator.Instance.CurrentScore) {
            luckyCoinTime = 4;
        }
        else {
            int rand = Random.Range(0, 11);
            if (rand < 4)
                luckyCoinTime = 2;
            else if (rand < 8)
                luckyCoinTime = 3;
            else
                luckyCoinTime = 4;
        }

        GameOverUIManager.Instance.UpdateCoinPanel(GetCoinFromThisGame(), GetLuckCoinTime(), GetLuckCoin());
    }

    public int GetLuckCoinTime() {
        return luckyCoinTime;
    }

    public int GetCoinFromThisGame() {
        // startCoin is zeroed at game start, so this currently equals endCoin.
        return endCoin - startCoin;
    }

    public int GetLuckCoin() {
        // For example, 50 earned, doubled by the buff to 100, with x3 luck gives 300.
        return luckyCoinTime * GetCoinFromThisGame();
    }
}
