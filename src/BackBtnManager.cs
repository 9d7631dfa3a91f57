/*
 * Turns the Escape key into a layered back action. While any CanvasFadeInOut found at Awake is
 * fading, Escape is ignored. Otherwise it plays the button sound and closes the first open layer
 * in a fixed order: alert, rank panel, popup, settings, roulette, shop, lottery and planet. After
 * that, in-game it toggles pause, and outside the game it asks to quit.
 */
using UnityEngine;
using UnityEngine.Events;
using AlsaVo;

public class BackBtnManager : MonoBehaviour
{
    bool isAlreadyDown = false;

    private CanvasFadeInOut[] canvasFadeInOuts;

    private void Awake()
    {
        // FindObjectsOfType returns only active objects, and the list is collected once here. Fade
        // components that are inactive at Awake or created later are never checked.
        canvasFadeInOuts = FindObjectsOfType<CanvasFadeInOut>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && isAlreadyDown == false)
        {
            isAlreadyDown = true;
            OnClickBackBtn();

            isAlreadyDown = false;
        }
    }

    private void OnClickBackBtn()
    {
        if (IsAnyCanvasFading())
        {
            return;
        }

        // The sound plays before the checks below, so it plays even when a later branch simply
        // returns.
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Btn);

        // The branches run from the topmost layer down, and each one handles only one layer per
        // Escape press.
        if(AlertManager.Instance.IsAnyAlertOn)
        {
            AlertManager.Instance.MakeSureOtehrAlertOff();
            return;
        }

        if(RankGroupManager.Instance.IsRankPanelOn)
        {
            RankGroupManager.Instance.OnClickBackBtn();
            return;
        }

        else if(PopUpManager.Instance.IsPopupOn())
        {
            PopUpManager.Instance.SetActivePopup(false);
            return;
        }

        else if(SettingManager.Instance.IsSettingPanelOn)
        {
            SettingManager.Instance.OnClickBackBtn();
            return;
        }
        else if(SlotMachineManager.Instance.IsRoulettePageOn)
        {
            SlotMachineManager.Instance.OnClickBackBtn();
            return;
        }
        else if(ShopManager.Instance.IsShopActive)
        {
            ShopManager.Instance.OnClickBackButton();
            return;
        }
        else if(LotteryManager.Instance.IsLotteryPanelOn)
        {
            LotteryManager.Instance.OnClickBackBtn();
            return;
        }
        else if(PlanetManager.Instance && PlanetManager.Instance.IsPlanetPanelOn)
        {
            PlanetManager.Instance.OnClickBackBtn();
            return;
        }
        else if(Time.timeScale < 1f && !NewInGameUIManager.Instance.IsPausePanelOn) //광고 팝업 떠있을 때
        {
            return;
        }
        else if(TankManager.Instance.isOnGame)
        {
            // During the last-boss animation, Escape neither pauses nor resumes.
            if(MonsterSpawnManager.Instance.lastBossAnimationParentObj.activeInHierarchy)
            {
                return;
            }

            if(NewInGameUIManager.Instance.IsPausePanelOn)
            {
                NewInGameUIManager.Instance.OnClickBackBtn();
            }
            else
            {
                NewInGameUIManager.Instance.OnClickPauseBtn();
            }

            return;  
        }
        else
        {
            // With nothing open outside the game, Escape asks for confirmation. Application.Quit
            // is handed over as a callback and is not called here.
            AlertManager.Instance.CallbackAlert(ConstValue.exitTryMsg, ConstValue.cancelExit, null, ConstValue.stillWantToExit, ()=> {
                Application.Quit();
            });
        }
    }

    private bool IsAnyCanvasFading()
    {
        var count = canvasFadeInOuts.Length;
        for (int i = 0; i < count; i++)
        {
            if (canvasFadeInOuts[i].IsFading)
            {
                return true;
            }
        }

        return false;
    }
}
