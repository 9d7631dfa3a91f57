using System;
using System.Collections;
using System.Collections.Generic;
using AlsaVo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Singleton results panel: shows the round's score, best score, kill counts and coin rewards, and
/// hands out the reward once per round.
/// </summary>
public class GameOverUIManager : MonoBehaviour
{
    public static GameOverUIManager Instance
    {
        get { return instance; }
    }

    private static GameOverUIManager instance;

    // UI에 쓰이는 text들
    [SerializeField] private Text scoreText; // current Score
    [SerializeField] private Text prevBestText; // higest record
    [SerializeField] private Text topRateText; // kill number
    [SerializeField] private Text coinFromThisGameText; // Reward coin number
    [SerializeField] private Text coinTimeText; // X1 or X2
    [SerializeField] private Text luckyCoinText;
    [SerializeField] private Text luckyCoinTimeText;
    [SerializeField] private Button luckyCoinButton;
    [SerializeField] private Text totalDamageText;
    public int adsRewardCoin;
    [SerializeField] private Animator gameoverAnim; // GamverOver UI Animator
    [SerializeField] private GameObject newRecoredLineObj; // new record

    // const
    private const string scoreFormat = "{0}"; // type of Score Text 
    private const string gameOverAnimIntroKey = "GameOverIntro"; // key of Anim State
    private string btnUpAnimKey = "BtnUp"; // bt Up animation key

    // Score changing variable
    private int prevScore; // score in the beginning
    private int scoreTo; // score in the end
    private bool isBestScoreChanged; 

    // Reward
    private bool isAlreadyTakeReward; // if player claim reward, Take_Reward = true

    private void Awake()
    {
        // A second instance is destroyed at once, so the first one that wakes stays as Instance.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }
    
    private void Start()
    {
        // When Monster is dead, then take Reward
        EventManager.Instance.AddListener(EventType.Event_StageMonsterAllDead,new EventData(gameObject,(poster)=>
        {
            // Each time every stage monster is dead the reward can be claimed again, and the
            // animator is turned back on.
            isAlreadyTakeReward = false;

            SetAnimActive(true);
        }));
    }

    private void SetAnimActive(bool IsActive)
    {
        gameoverAnim.enabled = IsActive;
    }

    public void PlayGameOverIntroAnim()
    {
        gameoverAnim.Play(gameOverAnimIntroKey);
    }

    public void SetAnimActiveFalse()
    {
        SetAnimActive(false);
    }

    // UI Member ===================================================
    private void UpdateCoinUI(int value) // how much coin did I get
    {
        coinFromThisGameText.text = value.ToString("N0");
    }

    private void UpdateCoinTimeUI(int value) // X1 or X2?
    {
        coinTimeText.text = "X" + value.ToString();
    }

    private void UpdateLuckCoinUI(int value) // Lucky coin number
    {
        luckyCoinText.text = value.ToString("N0");
    }

    private void UpdateLuckCoinTimeUI(int value) // X4/ X8/X16/X32/X64/X128
    {
        luckyCoinTimeText.text = "X" + value.ToString();
    }

    public void UpdateTotalDamageUI(int totalDamage) // total damage
    {
        totalDamageText.text = totalDamage.ToString("N0");
    }

    public void UpdateCoinPanel(int coinFromThisGame, int luckyTime, int luckyCoin)
    {
        UpdateCoinUI(coinFromThisGame);
        // The multiplier shows X2 only while the saved coin-double flag is set; the coin amount
        // passed in is shown as given.
        UpdateCoinTimeUI(PlayerDataSaveManager.Instance.PlayerData.IsCoinDouble ? 2 : 1);
        UpdateLuckCoinUI(luckyCoin);
        // The lucky multiplier is doubled under coin-double, e.g. luckyTime 8 shows X16.
        UpdateLuckCoinTimeUI(PlayerDataSaveManager.Instance.PlayerData.IsCoinDouble ? luckyTime * 2 : luckyTime);

        // The lucky coin amount is kept here so the rewarded-ad button pays out the same number it
        // shows.
        adsRewardCoin = luckyCoin;
        luckyCoinButton.gameObject.SetActive(true);
    }

    private void UpdateScoreUI(int value) // Score UI text 
    {
        scoreText.text = string.Format(scoreFormat, value.ToString("N0"));
    }

    //<summary>
    // Current Score Update
    // Previous Best Record Score Update
    // Zombie Kill Counting
    //</summary>
    public void UpdateScorePanel(int value, int prevBestScore, int currentZombieKillCount, int currentBossKillCount = 0,
        bool IsBestScoreChanged = false)
    {
        prevScore = prevBestScore;
        scoreTo = value;
        isBestScoreChanged = IsBestScoreChanged;
        // The new-record line shows only when the caller reports a changed best score.
        newRecoredLineObj.SetActive(IsBestScoreChanged); // record 갱신되면 new record line on
        UpdateScoreUI(value);
        SetPrevScore(prevBestScore);
        SetKillZombieCount(currentZombieKillCount, currentBossKillCount);
    }

    // Change the Prev Best score to Current Score
    public void UpdateNewBestScore()
    {
        // Best Record Changed? -> Interpolation , if not play the End Sound
        if (isBestScoreChanged)
        {
            StartCoroutine(IePrevScoreChangeTo(prevScore, scoreTo));
            isBestScoreChanged = false;
        }
        else
        {
            AudioManager.Instance.PlaySfxByIndex(22);
            gameoverAnim.SetTrigger(btnUpAnimKey);
        }
        return;
    }

    private void SetPrevScore(long score)
    {
        prevBestText.text = score.ToString("N0");
    }

    private void SetKillZombieCount(int zombieCount, int bossZombieCount = 0) 
    {
        if (bossZombieCount == 0)
        {
            topRateText.text = string.Format(ConstValue.normalZombieKillCountFormat, zombieCount.ToString("N0"));
        }
        else
        {
            topRateText.text = string.Format(ConstValue.normalAndBossZombieKillCountFormat,zombieCount.ToString("N0"),bossZombieCount);
        }
    }

    /// <summary>
    /// Counts the best-score text up from the old best to the new score over about one second, with
    /// a tick sound on every third frame.
    /// </summary>
    private IEnumerator IePrevScoreChangeTo(int currentScore, int bestScore) // interpolation
    {
        float nowTime = 0;
        float maxTime = 1; // duration
        int changCount = 0;

        while (nowTime < maxTime)
        {
            //sound
            if (changCount % 3 == 0)
            {
                AudioManager.Instance.PlaySfxByIndex(1);
            }

            // Lerp runs from the value already moved, not the start, so it eases out, e.g. 0 to
            // 1000 at t=0.5 gives 500, then the next frame starts from 500.
            currentScore = (int) Mathf.Lerp(currentScore, bestScore, nowTime / maxTime);
            SetPrevScore(currentScore);
            nowTime += Time.deltaTime; // time flow
            changCount++;
            yield return null;
        }

        //play the sound
        AudioManager.Instance.PlaySfxByIndex(21);
        // Sets the exact target at the end, since the int cast can stop short of it.
        SetPrevScore(bestScore);
        SetKillZombieCount(ScoreCalculator.Instance.CurrentZombieKillCount,
            ScoreCalculator.Instance.CurrentBossKillCount);
        // Short wait before BtnUp so the finish sound plays before the buttons rise.
        yield return new WaitForSeconds(0.55f);
        gameoverAnim.SetTrigger(btnUpAnimKey); // play BtnUp animation
    }


    // Button
    public void OnClickHomeBtn(UnityAction callback, float callbackDelay = 0.0f)
    {
        //Determine when garbase collector destroy  
        GC.Collect();

        // The callback runs inside the fade, after the camera zooms in and the tank is turned back
        // on, and is delayed by callbackDelay.
        FadeInOutManager.Instance.FadeFromTo(ConstValue.FadeGameOverCanvasIndex, ConstValue.FadeMainCanvasIndex, () =>
        {
            // return to original place
            CameraController.Instance.ZoomIn();
            // charactor position setting
            TankManager.Instance.SetTankActive(true);

            callback.Invoke();
            return;
        }, callbackDelay);

        return;
    }

    public void OnClickPlayBtn()
    {
        FadeInOutManager.Instance.FadeFromTo(ConstValue.FadeGameOverCanvasIndex, ConstValue.FadeMainCanvasIndex);
        TankManager.Instance.SetTankActive(true);
        OtherButtonManager.Instance.OnClickBattleBtn();
    }

    public void OnClickAdsBtn()
    {
        // Guards against paying twice; the flag is set as soon as the ad has rewarded, so taps
        // made during the fade are blocked by it.
        if (isAlreadyTakeReward)
        {
            return;
        }
        
        // The coins are added only from the rewarded-ad callback, after the fade back home.
        AlsavoMopubManager.Instance.RvShow(() =>
        {
            isAlreadyTakeReward = true;
            OnClickHomeBtn(() =>
            {
                TankManager.Instance.AddCoin(adsRewardCoin);
            }, 0.5f);
        });
    }

    public void OnClickNormalRewardBtn()
    {
        if (isAlreadyTakeReward)
        {
            return;
        }

        OnClickHomeBtn(() =>
        {
            TankManager.Instance.AddCoin(CoinCalculator.Instance.GetCoinFromThisGame());
            isAlreadyTakeReward = true;
        }, 0.5f);
        return;
    }

    // Animator Button UI animation
    public void PlayPopUpAs() // Button Pop Up Animation
    {
        AudioManager.Instance.PlaySfxByIndex(11);
    }

    public void PlayFallAs() // Button Fall Animation
    {
        AudioManager.Instance.PlaySfxByIndex(9);
    }
}
