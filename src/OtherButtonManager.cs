/*
 * Drives the main-menu buttons: each public OnClick handler first posts a main-button-click event,
 * then opens a panel, runs an action or starts a battle. Start collects the alert-bearing buttons
 * into one list and refreshes their alerts shortly after coin changes. It then waits until
 * PlayerDataSaveManager reports loading done before showing or hiding the planet button. The
 * battle path may first offer a rewarded video whose callback passes 2 to the spawn manager, and
 * then fades from the menu canvas to the in-game canvas.
 */
using AlsaVo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class OtherButtonManager : MonoBehaviour
{
    static OtherButtonManager instance;
    public static OtherButtonManager Instance { get { return instance; } }

    public BtnInMain shopBtn;
    public BtnInMain battleBtn;
    public BtnInMain rulletBtn;
    public BtnInMain lotteryBtn;
    public BtnInMain trashBtn;
    public BtnInMain settingBtn;
    public BtnInMain leaderBoardBtn;
    public BtnInMain achievementsBtn;
    public BtnInMain helpBtn;

    public BtnInMain planetBtn;
    public BtnInMain rankBtn;

    public AutoActiveWithSocialLogin autoActiveWithSocialLogin;

    public GameObject planetGrouopObj;

    private void Awake()
    {
        // Only the first instance is kept; a later copy destroys its own GameObject.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }

    List<BtnInMain> mainBtns = new List<BtnInMain>();
    Coroutine updateCor;
    WaitForSecondsRealtime waitForChangeAlert = new WaitForSecondsRealtime(0.1f);

    public bool IsPlanetBtnNeedToShow
    {
        // The getter derives visibility from progress, meaning any planet past index 0. The setter
        // only toggles the two objects and does not change what the getter returns.
        get { return TankManager.Instance.BestPlanetIndex > 0; }
        set
        {
            planetBtn.gameObject.SetActive(value);
            planetGrouopObj.SetActive(value);
        }
    }

    IEnumerator Start()
    {
        mainBtns.Add(shopBtn);
        mainBtns.Add(battleBtn);
        mainBtns.Add(rulletBtn);
        mainBtns.Add(lotteryBtn);
        mainBtns.Add(trashBtn);
        mainBtns.Add(settingBtn);
        mainBtns.Add(leaderBoardBtn);
        mainBtns.Add(achievementsBtn);
        mainBtns.Add(helpBtn);
        mainBtns.Add(planetBtn);
        mainBtns.Add(rankBtn);

        EventManager.Instance.AddListener(EventNumber.CH_Coin, new EventData(gameObject, (Component poster) =>
        {
            EventListenCoinChange();
        }));

        // Progress data is read just below, so this waits until PlayerDataSaveManager has finished
        // loading.
        yield return new WaitUntil(()=> PlayerDataSaveManager.Instance.IsLoadAll);

        // The self-assignment pushes the derived visibility into the button and planet group
        // objects.
        IsPlanetBtnNeedToShow = IsPlanetBtnNeedToShow;

        if(!IsPlanetBtnNeedToShow)
        {
            // While the player has no planet past index 0, the button stays hidden until this
            // tutorial step event fires.
            EventManager.Instance.AddListener(EventNumber.IN_tutorial25, new EventData(gameObject, (Component poster) =>
            {
                IsPlanetBtnNeedToShow = true;
            }));
        }
    }

    void EventListenCoinChange()
    {
        // Every coin change restarts the wait, so bursts are merged: changes at 0, 0.05 and 0.08 s
        // give a single alert refresh at about 0.18 s.
        if (updateCor != null)
        {
            StopCoroutine(updateCor);
        }

        updateCor = StartCoroutine(IeEventListenAfterDelay());
    }

    IEnumerator IeEventListenAfterDelay()
    {
        yield return waitForChangeAlert;
        for (int i = 0; i < mainBtns.Count; i++)
        {
            mainBtns[i].UpdateAlertUI();
        }
        // Clearing the handle means the next coin change starts a fresh delay without stopping a
        // finished coroutine.
        updateCor = null;
    }

    void PostOnClick()
    {
        EventManager.Instance.EventPost(EventNumber.OnMainBtnClick);
    }

    public void OnClickPlanetBtn()
    {
        PostOnClick();

        PlanetManager.Instance.SetActiveCanvas(true);
    }

    public void OnClickHelpBtn()
    {
        PostOnClick();

        TutorialManager.Instance.StartTutorialFromFirst();
    }

    public void OnClickSetting()
    {
        PostOnClick();

        SettingManager.Instance.SetActiveSettingPanel(true);
    }

    public void OnClickLeaderBoardBtn()
    {
        PostOnClick();

        User.ShowLeaderboard();
    }

    public void OnClickAchievementBtn()
    {
        PostOnClick();

        User.ShowAchievements();
    }

    public void OnClickTrashBtn()
    {
        PostOnClick();
        TankManager.Instance.TrashAllItemOnNowTank();
        PlayerDataSaveManager.Instance.Save();
    }

    public void OnClickAutoSetBtn()
    {
        PostOnClick();

        TankManager.Instance.AutoSetIntoEmptySlot();
        PlayerDataSaveManager.Instance.Save();
    }

    public void OnClickShopBtn()
    {
        PostOnClick();

        ShopManager.Instance.UpdateAlertInBtnUI();
        ShopManager.Instance.IsShopActive = true;
    }

    public void OnClickRulletBtn()
    {
        PostOnClick();

        SlotMachineManager.Instance.OnClickRouletteBtnFromMain();
    }

    public void OnClickLotteryBtn()
    {
        PostOnClick();

        LotteryManager.Instance.OnClickLotteryBtnFromMain();
    }

    public void OnClickBattleBtn()
    {
        PostOnClick();

        // The click event is already posted by this point, so listeners get it even when a running
        // game blocks the start.
        if (TankManager.Instance.isOnGame)
            return;

        if(!TankManager.Instance.IsTankHasAnyWeapone())
        {
            AlertManager.Instance.MsgAlert(ConstValue.alertAtLeastOneWeaponMsg);
            return;
        }

        // The boost prompt is only considered once BestStageIndex is above 2.
        const int needToAskBoost = 2;

        if (ScoreCalculator.Instance.BestStageIndex > needToAskBoost)
        {
            // The prompt shows if the previous eligible start was boosted, or if more than three
            // direct starts have been counted. Starting from zero, four taps start directly and
            // the fifth prompts. Because the saved flag defaults to true, the first eligible start
            // prompts.
            if(IsBoostedLastTime || ignoreAlertCount > nextShowAlert)
            {
                AlertManager.Instance.CallbackAlert(ConstValue.speedBoostWithAdsMsg, ConstValue.watchAdsMsg, () =>
                {
                    // On acceptance, the game starts only inside the rewarded-video callback.
                    AlsavoMopubManager.Instance.RvShow(() =>
                    {
                        SetEnemySpawnBoost(2);
                        StartGame();
                        IsBoostedLastTime = true;
                        ignoreAlertCount = 0;
                    });
                },
                ConstValue.ingnoreAdsMsg,
                () =>
                {
                    IsBoostedLastTime = false;
                    ignoreAlertCount = 0;
                    StartGame();
                });

                return;
            }
        }

        StartGame();
        // This counts every direct start, including starts while BestStageIndex is 2 or less.
        ignoreAlertCount++;
    }
    const string isBoosKey = "startBoostKey";
    bool IsBoostedLastTime
    {
        // A missing key reads as 1, so it counts as boosted.
        get { return PlayerPrefs.GetInt(isBoosKey, 1) == 1; }
        set { PlayerPrefs.SetInt(isBoosKey, value ? 1 : 0); }
    }

    const int nextShowAlert = 3;
    /// <summary>
    /// This count is not saved, so it begins at zero each time the component is created.
    /// </summary>
    int ignoreAlertCount;

    void SetEnemySpawnBoost(int multiTime = 1)
    {
        MonsterSpawnManager.Instance.SetEnemyMakeDelay(multiTime);
    }

    void StartGame()
    {
        AudioManager.Instance.PlaySfxByIndex(12);
        System.GC.Collect();
        FadeInOutManager.Instance.FadeFromTo(ConstValue.FadeMainCanvasIndex, ConstValue.FadeInGameCanvasIndex, () =>
        {
            CameraController.Instance.ZoomOut(() =>
            {
                TankManager.Instance.InitVisiableArea(false);
                EventManager.Instance.EventPost(EventNumber.GameStart, this);
            });
        }, 0f);

        // These run right after FadeFromTo is called, not inside its completion callback.
        DataManager.Instance.ValidCheck();

        DataEditor.Instance.ValidCheck();

        NewInGameUIManager.Instance.SetActiveStartAnim(true);
    }

    public void OnClickSocialLoginBtn()
    {
        PostOnClick();
        // The login state is refreshed whatever the sync result is.
        User.SyncGooglePlayGame(isSuccess =>
        {
            autoActiveWithSocialLogin.UpdateLoginState();
        });
    }
}
