/*
 * Runs the shop as a single instance. After player save data loads, it builds buttons for
 * shop-listed weapon items and treasure items under one shared root, then starts closed. Three
 * layers stack up: the shop canvas, a menu button group and an item-list group. The two group
 * properties drive their animations, and the back button peels the layers one at a time. Picking a
 * category filters and sorts the buttons, and a polling coroutine fades the scrollbar while the
 * list is still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    static ShopManager instance;
    /// <summary>
    /// Weapon data behind each created item button, in creation order; GetPayAbleItemAmount counts
    /// only from this list, so goods never appear here.
    /// </summary>
    List<DataWeaponItem> weaponItemsInShop = new List<DataWeaponItem>();
    [SerializeField]
    Canvas cs;
    [SerializeField]
    ItemBtnInShop prefab;
    [SerializeField]
    GoodsBtnInShop goodsPrefab;
    [SerializeField]
    Transform itemBtnRootTrs;
    [SerializeField]
    RectTransform itemBtnRootRect;

    List<ItemBtnInShop> itemBtns = new List<ItemBtnInShop>();
    List<GoodsBtnInShop> goodsBtns = new List<GoodsBtnInShop>();

    Vector2 contentLastPos = Vector2.zero;

    [SerializeField]
    CanvasGroup btnGroup;
    [SerializeField]
    Animator btnGroupAnim;
    const string menuBtnIntro = "ShopBtnIntro";
    const string menuBtnOutro = "ShopOutro";
    [SerializeField]
    GameObject needInternetConnectionMsgObj;

    [SerializeField]
    CanvasGroup shopBtnGroup;
    [SerializeField]
    Animator shopBtnGroupAnim;
    const string shopBtnintro = "ItemShopBtnIntro";
    const string shopBtnOutro = "ItemShopBtnOutro";
    btnInShopMenu[] btnInShops;
    public static ShopManager Instance => instance;
    WaitForSecondsRealtime waitForBackPos;

    /// <summary>
    /// The getter reads the group's alpha, so it stays true while an outro still fades; the setter
    /// refreshes every item button before playing intro or outro.
    /// </summary>
    bool BtnGroupActive
    {
        get => btnGroup.alpha > 0;
        set
        {
            UpdateItemBtnInShopUI();
            if (value) btnGroupAnim.Play(menuBtnIntro);
            else btnGroupAnim.Play(menuBtnOutro);
        }
    }
    bool ShopBtnGroupActive
    {
        get => shopBtnGroup.alpha > 0;
        set
        {
            UpdateAlertInBtnUI();
            if (value)
            {
                EventManager.Instance.EventPost(EVENT_TYPE.ON_SHOWITEM_INSHOP, this);
                shopBtnGroupAnim.Play(shopBtnintro);
            }
            else shopBtnGroupAnim.Play(shopBtnOutro);
        }
    }

    /// <summary>
    /// Counts buyable, unsold shop weapons of the given type, or of every type for ItemType.All;
    /// two buyable MainGuns plus one sold-out SubGun give 2 for All and 0 for SubGun.
    /// </summary>
    public int GetPayAbleItemAmount(ItemType type)
    {
        int cnt = 0;
        for (int i = 0; i < weaponItemsInShop.Count; i++)
        {
            if (weaponItemsInShop[i].CanBuy() && !(weaponItemsInShop[i].IsSoldOut))
            {
                if (weaponItemsInShop[i].itemType.Equals(type) || type.Equals(ItemType.All))
                {
                    cnt++;
                }
            }
        }
        return cnt;
    }

    public void UpdateAlertInBtnUI()
    {
        for (int i = 0; i < btnInShops.Length; i++)
        {
            btnInShops[i].UpdateAlertUI();
        }
    }
    public void UpdateItemBtnInShopUI()
    {
        for (int i = 0; i < itemBtns.Count; i++)
        {
            itemBtns[i].UpdateUI();
        }
    }


    /// <summary>
    /// Keeps the first instance; a later copy destroys its own object at once and returns before
    /// overwriting the static reference.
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


    IEnumerator Start()
    {
        btnInShops = GetComponentsInChildren<btnInShopMenu>();
        // Button creation waits until the save manager reports everything loaded.
        yield return new WaitUntil(() => { return PlayerDataSaveManager.Instance.IsLoadAll; });
        CreateItemBtnInShop();
        // Disables the shop canvas and plays both outro animations, so the shop starts closed.
        IsShopActive = false;
    }



    /// <summary>
    /// Weapon items feed item buttons and treasure items feed goods buttons; both use
    /// itemBtnRootTrs as parent.
    /// </summary>
    private void CreateItemBtnInShop()
    {
        DataItem[] dataItems;
        dataItems = DataItemManager.Instance.weaponItems.ToArray();
        CreateItemBtnFromArray(dataItems);

        dataItems = DataItemManager.Instance.treasureItems.ToArray();
        CreateGoodsItemBtnFromArray(dataItems);
    }

    private void CreateItemBtnFromArray(DataItem[] dataItems)
    {
        for (int i = 0; i < dataItems.Length; i++)
        {
            DataItem data = dataItems[i];
            // 살 수 있는 것들만 나타냄
            if (data.IsSellInShop)
            {
                ItemBtnInShop itemBtn = Instantiate(prefab, itemBtnRootTrs);
                itemBtns.Add(itemBtn);
                itemBtn.InitBtn(data);
                weaponItemsInShop.Add(data as DataWeaponItem);
            }
        }
    }

    private void CreateGoodsItemBtnFromArray(DataItem[] dataItems)
    {
        for (int i = 0; i < dataItems.Length; i++)
        {
            DataItem data = dataItems[i];
            // 살 수 있는 것들만 나타냄
            if (data.IsSellInShop)
            {
                GoodsBtnInShop goodsBtn = Instantiate(goodsPrefab, itemBtnRootTrs);
                goodsBtns.Add(goodsBtn);
                goodsBtn.InitBtn(data);
            }
        }
    }

    /// <summary>
    /// Peels one layer per call, in this order: popup, alert, item list back to the menu, then the
    /// shop. With nothing open, it restarts the scrollbar check.
    /// </summary>
    public void OnClickBackButton()
    {
        if (PopUpManager.Instance.IsPopupOn())
        {
            PopUpManager.Instance.SetActivePopup(false);
        }
        else if (AlertManager.Instance.IsAnyAlertOn)
        {
            AlertManager.Instance.MakeSureOtehrAlertOff();
        }
        else if (ShopBtnGroupActive)
        {
            ShopBtnGroupActive = false;
            BtnGroupActive = true;
        }
        else if (IsShopActive)
        {
            IsShopActive = false;
        }
        else ScrollBarValueCheck();
    }

    /// <summary>
    /// Waits 0.2 s of unscaled time, so a zero time scale does not hold it, then snaps the content
    /// root to posTo.
    /// </summary>
    IEnumerator IeShopBtnRootPosTo(Vector2 posTo)
    {
        if (waitForBackPos == null) waitForBackPos = new WaitForSecondsRealtime(0.2f);
        yield return waitForBackPos;
        itemBtnRootRect.anchoredPosition = posTo;
    }

    /// <summary>
    /// Each back call peels one layer, so this loops until the canvas is disabled. An item list
    /// fading out or an alert closing stays up until later frames, so the shop closes under it.
    /// </summary>
    public void ExitShopRightNow()
    {
        while (IsShopActive)
        {
            OnClickBackButton();
            if (ShopBtnGroupActive || AlertManager.Instance.IsAnyAlertOn) IsShopActive = false;
        }
    }

    /// <summary>
    /// Enables or disables the canvas and resets the groups: opening shows the menu and hides the
    /// item list, and closing hides both.
    /// </summary>
    public bool IsShopActive
    {
        get => cs.enabled;
        set
        {
            cs.enabled = value;
            if (value)
            {
                BtnGroupActive = true;
                ShopBtnGroupActive = false;
            }
            else
            {
                BtnGroupActive = false;
                ShopBtnGroupActive = false;
            }
        }
    }

    /// <summary>
    /// Treasure shows only Coin and Dia goods buttons and needs a network; any other type hides
    /// goods and shows item buttons of exactly that type. cnt counts what is shown.
    /// </summary>
    public void OnClickShopBtnInGroup(ItemType type)
    {
        int cnt = 0;
        if (type.Equals(ItemType.Treasure))
        {
            // Offline, only the message shows and cnt stays 0, yet the steps after this still open
            // the item list group.
            if (CheckNoInternetConnection()) SetActiveNoConnectionMsg(true);

            else
            {
                SetActiveNoConnectionMsg(false);
                for (int i = 0; i < goodsBtns.Count; i++)
                {

                    var btnType = goodsBtns[i].GetBtnType();
                    var IsActive = false;
                    IsActive = btnType.Equals(ItemType.Coin) || btnType.Equals(ItemType.Dia);
                    goodsBtns[i].gameObject.SetActive(IsActive);
                    if (IsActive) cnt++;
                }

                for (int i = 0; i < itemBtns.Count; i++)
                {
                    itemBtns[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            SetActiveNoConnectionMsg(false);
            for (int i = 0; i < goodsBtns.Count; i++)
            {
                goodsBtns[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < itemBtns.Count; i++)
            {
                var btnType = itemBtns[i].GetBtnType();
                var IsActive = false;
                IsActive = btnType.Equals(type);
                itemBtns[i].gameObject.SetActive(IsActive);
                if (IsActive) cnt++;
            }
        }
        BtnGroupActive = false;
        ShopBtnGroupActive = true;
        Sort();
        // Up to four buttons are centred with pivot x 0.5; five or more pin the left edge at x 0.
        // For example, 3 items centre and 6 items left-align.
        itemBtnRootRect.pivot = new Vector2(cnt > 4 ? 0 : 0.5f, 0.5f);
        itemBtnRootRect.anchoredPosition = Vector2.zero;

        ScrollBarValueCheck();
    }

    bool CheckNoInternetConnection()
    {
        return Application.internetReachability == NetworkReachability.NotReachable;
    }

    void SetActiveNoConnectionMsg(bool IsNoInternet)
    {
        needInternetConnectionMsgObj.SetActive(IsNoInternet);
        itemBtnRootTrs.gameObject.SetActive(!IsNoInternet);

    }

    /// <summary>
    /// Coin goes through a confirmation alert and Dia buys at once. Every other type is cast to
    /// DataWeaponItem for the popup, and that cast throws for any other class.
    /// </summary>
    public void OnClickBtn(DataItem data)
    {
        if (data.itemType.Equals(ItemType.Coin) || data.itemType.Equals(ItemType.Dia))
        {
            switch (data.itemType)
            {
                case ItemType.Coin:
                    AlertManager.Instance.GoodsAlert(data.itemInfoString, data);
                    break;

                case ItemType.Dia:
                    data.BuyProcess();
                    break;
            }
        }
        else PopUpManager.Instance.ShowPopUpForShopByWeaponItem((DataWeaponItem)data);
    }

    /// <summary>
    /// 아이템 창 초기화
    /// </summary>
    public void Sort()
    {
        // Sorting the lists moves nothing on screen by itself; setting sibling indexes makes
        // layout order follow the sorted order.
        itemBtns.Sort(Compare);

        for (int i = 0; i < itemBtns.Count; i++)
        {
            itemBtns[i].transform.SetSiblingIndex(i);
        }


        goodsBtns.Sort(Compare);

        for (int i = 0; i < goodsBtns.Count; i++)
        {
            goodsBtns[i].transform.SetSiblingIndex(i);
        }
    }

    public int Compare(ItemBtnInShop x, ItemBtnInShop y)
    {
        return x.itemData.Compare(y.itemData);
    }

    [SerializeField]
    CanvasGroup scrollBarCg;
    [SerializeField]
    Scrollbar scrollbar;
    float lastValue;
    /// <summary>
    /// A change under 0.01 since the last call counts as still and starts a fresh fade. A larger
    /// change shows the bar at onTouchScrollAlpha and cancels the fade. lastValue is shared with
    /// the polling coroutine.
    /// </summary>
    public void SetScrollBarAlpha()
    {
        float nowValue = scrollbar.value;
        if (Mathf.Abs(nowValue - lastValue) < 0.01f)
        {
            if (scrollFadeCor != null) StopCoroutine(scrollFadeCor);
            scrollFadeCor = StartCoroutine(IeFadeOutScrollbar());
        }
        else
        {
            scrollBarCg.alpha = onTouchScrollAlpha;
            if (scrollFadeCor != null) StopCoroutine(scrollFadeCor);
        }
        lastValue = nowValue;
    }

    Coroutine scrollFadeCor;

    Coroutine checkScollMoveCor;
    float onTouchScrollAlpha = 0.5f;
    public void ScrollBarValueCheck()
    {
        if(checkScollMoveCor != null) StopCoroutine(checkScollMoveCor);
        checkScollMoveCor = StartCoroutine(IeOnScrollValueChanged());
    }

    /// <summary>
    /// Polls every 0.2 s of scaled time while the item list is visible, applying the same
    /// still-or-moving rule as SetScrollBarAlpha.
    /// </summary>
    IEnumerator IeOnScrollValueChanged()
    {
        WaitForSeconds waitForCheck = new WaitForSeconds(0.2f);
        yield return waitForCheck;
        while (shopBtnGroup.alpha > 0)
        {
            float nowValue = scrollbar.value;
            if (Mathf.Abs(nowValue - lastValue) < 0.01f)
            {
                // Fades only while the bar is above 0.1, so an idle list does not restart the fade
                // on every poll.
                if (scrollBarCg.alpha > 0.1f)
                {
                    if (scrollFadeCor != null) StopCoroutine(scrollFadeCor);
                    scrollFadeCor = StartCoroutine(IeFadeOutScrollbar());
                }
            }
            else
            {
                scrollBarCg.alpha = onTouchScrollAlpha;
                if (scrollFadeCor != null) StopCoroutine(scrollFadeCor);
            }
            lastValue = nowValue;
            yield return waitForCheck;
        }
        checkScollMoveCor = null;
    }
    /// <summary>
    /// Fades for at most one second and stops early if the bar is clear or the item list hides;
    /// unless stopped, it ends by setting alpha to 0.
    /// </summary>
    IEnumerator IeFadeOutScrollbar()
    {
        float nowTime = 0;
        float maxTime = 1f;
        float currentAlpha = scrollBarCg.alpha;
        while (nowTime < maxTime && scrollBarCg.alpha > 0 && shopBtnGroup.alpha > 0)
        {
            // Lerp with t = nowTime multiplies the current alpha by 1 - nowTime each frame, so
            // decay speeds up; at nowTime 0.5, a frame halves what is left.
            currentAlpha = Mathf.Lerp(currentAlpha, 0, nowTime / maxTime);
            scrollBarCg.alpha = currentAlpha;
            nowTime += Time.deltaTime;
            yield return null;
        }
        scrollBarCg.alpha = 0;
        scrollFadeCor = null;
    }

    /// <summary>
    /// Coin and Dia add addGoodValue to the tank's currency, and the four weapon types create a
    /// weapon button. The save runs after every call, whatever the type.
    /// </summary>
    public void AddDataItem(DataItem dataItem)
    {
        if (dataItem.itemType.Equals(ItemType.Coin))
        {
            TankManager.Instance.AddCoin(dataItem.addGoodValue);
        }
        else if (dataItem.itemType.Equals(ItemType.Dia))
        {
            TankManager.Instance.AddDia(dataItem.addGoodValue);
        }
        else if (dataItem.itemType.Equals(ItemType.MainGun)
            || dataItem.itemType.Equals(ItemType.SubGun)
            || dataItem.itemType.Equals(ItemType.Drone)
            || dataItem.itemType.Equals(ItemType.Tank))
        {
            WeaponBtnManager.Instance.CreateWeaponBtnAndSort(dataItem as DataWeaponItem);
        }
        PlayerDataSaveManager.Instance.Save();
    }

    public void BuyDataItem(DataItem dataItem)
    {
        dataItem.BuyProcess();
    }


    public void OnClickCheat()
    {
    }
}
