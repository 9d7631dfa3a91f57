/*
 * Singleton item popup for the lobby, shop and preview. Each Show method opens the popup, records
 * the current item, and places the panel either above the pressed weapon button or centered. It
 * fills the viewer with a title color and equips the item on the simulation tank. The single buy
 * button upgrades in the lobby and buys in the shop, depending on IsOnShop, which the Show methods
 * set. Opening or closing also switches TankManager's simulation flag. Start waits for saved
 * player data to load and then closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopUpManager : MonoBehaviour
{
    private static PopUpManager instance;
    private Camera mainCamera;

    #region popUpMainVar
    float screenWidth = 1920;
    float backPanelWidth = 1070;
    float rootWidth = 160;

    [SerializeField] Canvas popupCs;
    [SerializeField] CanvasGroup cg;
    [SerializeField] DataItem CurrentItemData;

    [SerializeField] Image backImg;
    [SerializeField] RectTransform backRectTrs;
    [SerializeField] Image rootImg;
    [SerializeField] RectTransform rootRtrs;

    RectTransform canvasRectTrs;

    [Space(20)]
    [Header("----Content UI Obj----")]
    public Viewer popUpView;

    [Header("----------------------")]
    public Button buyBtn;
    bool IsOnShop;

    [SerializeField] RectTransform leftLimitRectTrs;
    [SerializeField] RectTransform rightLimitRectTrs;

    #endregion

    public static PopUpManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// A duplicate popup manager is destroyed, but the one kept is not marked to persist across
    /// scenes.
    /// </summary>
    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }

    IEnumerator Start()
    {
        buyBtn.onClick.AddListener(OnClickBuyBtn);

        // One handler closes the popup for both the next-map event and the close button. It does
        // nothing if the popup is already hidden.
        EventData closePopup = new EventData(gameObject, (Poster) => {
            if (IsPopupOn())
            {
                SetActivePopup(false);
            }
        });
        EventManager.Instance.AddListener(EVENT_TYPE.GoToNextMap, closePopup);
        EventManager.Instance.AddListener(EVENT_TYPE.ClickedClosePopupBtn, closePopup);

        mainCamera = Camera.main;
        canvasRectTrs = popupCs.GetComponent<RectTransform>();

        // The popup stays in its scene state until all player data is loaded, then it is hidden.
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll); 

        SetActivePopup(false);
    }

    public void ShowPopUpForWeaponBtn(WeaponBtn btn)
    {
        DataWeaponItem itemData = btn.itemData;
        SetActivePopup(true);

        CurrentItemData = itemData;

        IsOnShop = false;
        Vector3 worldPos = btn.btnRtrs.transform.position;
        Vector2 _screenPos = (Vector2)WorldposToScreenPos(worldPos);  //세로 인식 기준이라 가능
        Vector2 _viewPortPos = WorldposToViewpos(worldPos);
        // The panel's horizontal anchors and pivot are set to the button's viewport x, so that
        // point of the panel lines up with the button. Example: a button at x=0.25 puts the
        // panel's quarter-width point over it, keeping a left-side button from pushing the panel
        // off screen.
        backRectTrs.anchorMax = new Vector2(_viewPortPos.x, backRectTrs.anchorMax.y);
        backRectTrs.anchorMin = new Vector2(_viewPortPos.x, backRectTrs.anchorMin.y);
        backRectTrs.pivot = new Vector2(_viewPortPos.x, backRectTrs.pivot.y);

        Color titleColor = GetTitleColorByIndex(itemData, 0);
        rootImg.gameObject.SetActive(true);

        // The pointer image uses the same horizontal viewport value so it sits under the button
        // too.
        rootRtrs.anchorMax = new Vector2(_viewPortPos.x, rootRtrs.anchorMax.y);
        rootRtrs.anchorMin = new Vector2(_viewPortPos.x, rootRtrs.anchorMin.y);
        rootRtrs.pivot = new Vector2(_viewPortPos.x, rootRtrs.pivot.y); 

        popUpView.UpdateViewerForWeaponBtnInLobby(itemData, titleColor);

        TankManager.Instance.simulationTank.EquipItem(itemData);
    }

    public void ShowPopUpForShopByWeaponItem(DataWeaponItem itemData)
    {
        SetActivePopup(true);
        IsOnShop = true;
        CurrentItemData = itemData;

        Color titleColor = GetTitleColorByIndex(itemData, 1);

        SetPopupPosToMidAndTurnOffRootImg();

        popUpView.UpdateViewerForShop(itemData, titleColor);

        TankManager.Instance.simulationTank.EquipItem(itemData);
    }

    public void ShowPopUpForWeaponPreview(DataWeaponItem itemData)
    {
         SetActivePopup(true);
        IsOnShop = false;

        CurrentItemData = itemData;
        Color titleColor = GetTitleColorByIndex(itemData, 0);

        SetPopupPosToMidAndTurnOffRootImg();

        popUpView.UpdateViewerForPreview(itemData, titleColor);

        TankManager.Instance.simulationTank.EquipItem(itemData);
    }

    /// <summary>
    /// Shop and preview popups are centered horizontally with the pointer image hidden; vertical
    /// anchors and pivot stay unchanged.
    /// </summary>
    void SetPopupPosToMidAndTurnOffRootImg()
    {
        rootImg.gameObject.SetActive(false);

        float MidAxis = 0.5f;
        backRectTrs.anchorMax = new Vector2(MidAxis, backRectTrs.anchorMax.y);
        backRectTrs.anchorMin = new Vector2(MidAxis, backRectTrs.anchorMin.y);
        backRectTrs.pivot = new Vector2(MidAxis, backRectTrs.pivot.y);
    }
    /// <summary>
    /// Index 0 is for lobby and preview: shop items take their price color, others the lottery
    /// color. Index 1 is for the shop and always uses the price color. Any other index stays grey.
    /// </summary>
    Color GetTitleColorByIndex(DataItem dataItem, int index)
    {
        Color titleColor = Color.grey;
        switch (index)
        {
            case 0:
                titleColor = (dataItem.IsSellInShop) ? ColorSetting.GetColorByPrice(dataItem.needCoinForBuy) :
                    ColorSetting.GetLotteryItemColor();
                break;
            case 1:
                titleColor = ColorSetting.GetColorByPrice(dataItem.needCoinForBuy);
                break;
        }
        return titleColor;
    }

    /// <summary>
    /// Alpha is the open flag: SetActivePopup sets it to 1 or 0.
    /// </summary>
    public bool IsPopupOn()
    {
        return (cg.alpha > 0);
    }

    public void SetActivePopup(bool isActive)
    {
        //여기서 끔
        if (isActive)
        {
            // The viewer is activated if needed, and panel, pointer and screen widths are cached
            // before the popup opens.
            if (!popUpView.gameObject.activeInHierarchy)
            {
                popUpView.gameObject.SetActive(true);
            }
            backPanelWidth = backRectTrs.rect.width;
            rootWidth = rootRtrs.rect.width;
            screenWidth = Screen.width;
        }

        popupCs.enabled = isActive;
        cg.alpha = (isActive) ? 1 : 0;

        // The tank simulation runs only while the popup is open.
        TankManager.Instance.IsSimulation = isActive;
    }

    public DataItem GetNowPopupData()
    {
        return CurrentItemData;
    }

    Vector3 ViewposToWorldPos(Vector3 viewPos)
    {
        return mainCamera.ViewportToWorldPoint(viewPos);
    }
    Vector3 WorldposToViewpos(Vector3 worldPos)
    {
        return mainCamera.WorldToViewportPoint(worldPos);
    }
    Vector3 WorldposToScreenPos(Vector3 worldPos)
    {
        return mainCamera.WorldToScreenPoint(worldPos);
    }
    Vector3 ViewToScreenPos(Vector3 viewPos)
    {
        return mainCamera.ViewportToScreenPoint(viewPos);
    }

    #region 구매 로직

    /// <summary>
    /// In the shop, buying is refused with a message once the obtain count reaches the maximum.
    /// Outside the shop this button upgrades, and is refused with a message at the maximum level.
    /// </summary>
    public void OnClickBuyBtn()
    {
        if (IsOnShop)
        {
            if(CurrentItemData.currentObtainCount >= CurrentItemData.maxObtainCount)
            {
                AlertManager.Instance.MsgAlert(ConstValue.maxObtainCountMsg);
                return;
            }
            BuyItem();
        }
        else
        {
            if ((CurrentItemData as DataWeaponItem).IsMaxLevel)
            {
                AlertManager.Instance.MsgAlert(ConstValue.alreadyMaxLevelMsg);
                return;
            }
            UpgradeItemProcess();
        }
    }

    /// <summary>
    /// Buys the given weapon for outside callers without refreshing the popup. It also makes that
    /// weapon the popup's current item.
    /// </summary>
    public void BuyProcess(DataWeaponItem dataItem)
    {
        CurrentItemData = dataItem;
        BuyItem(false);
    }
    /// <summary>
    /// Goods and weapons are bought through their own process, chosen by the item's IsGoodsItem
    /// flag.
    /// </summary>
    void BuyItem(bool isNeedUIUpdate = true)
    {
        if (CurrentItemData.IsGoodsItem)
        {
            BuyGoodsProcess(isNeedUIUpdate);
        }
        else
        {
            BuyItemProcess(isNeedUIUpdate);
        }
    }

    //무기 구매 로직
    void BuyItemProcess(bool isNeedUiUpdate=true)
    {
        DataWeaponItem weaponData = CurrentItemData as DataWeaponItem;

        // The viewer and the obtain-count event are updated only when the purchase succeeds and a
        // UI refresh is requested.
        if (weaponData.BuyProcess())
        {
            if (isNeedUiUpdate)
            {
                popUpView.UpdateViewerForShop(weaponData, GetTitleColorByIndex(weaponData, 1));
                EventManager.Instance.EventPost(EVENT_TYPE.UpdateItemObtainCount);
            }
        }
    }

    //보상 로직
    void BuyGoodsProcess(bool isNeedUiUpdate=true)
    {
        // The UI-update flag has no effect on goods purchases.
        CurrentItemData.BuyProcess();
    }

    //무기 레벨업
    void UpgradeItemProcess()
    {
        DataWeaponItem weaponData = CurrentItemData as DataWeaponItem;
        // The lobby viewer is refreshed only when the upgrade succeeds.
        if (weaponData.UpgradeProcess())
        {
            popUpView.UpdateViewerForWeaponBtnInLobby(weaponData, GetTitleColorByIndex(weaponData, 0));
        }
    }
    #endregion
}
