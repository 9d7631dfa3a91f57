using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Runs the paid lottery: 12 hidden slots hold pairs of the current lottery items, filled out with
/// coins, and opening three of the same item wins it.
/// </summary>
public class LotteryManager : MonoBehaviour
{
    private static LotteryManager instance;

    [SerializeField]
    Canvas canvas;

    [SerializeField]
    Text titleText;

    [SerializeField]
    Text detailText;

    [SerializeField]
    Button goLotteryBtn;

    [SerializeField]
    Button backBtn;

    [SerializeField]
    Text lotteryPriceText;

    /// <summary>
    /// 추첨 버튼을 보여주는 게임 오브젝트를 담아두는 게임 오브젝트
    /// </summary>
    public GameObject RewardBtnsObj;
    public LotteryBtn[] lotteryBtns;
    
    public List<LotterySlot> lotterySlots;
    public DataWeaponItem[] uniqItemDatas;
    public DataItem coinReward;
    public Sprite unopendLotterySprite;
    public Sprite[] opendLotterySprites;

    WaitForSeconds waitForNextBtn;
    const int lotteryMaxCountToGet = 3;

    [SerializeField]
    GameObject usedMarkObj;
    bool hasRewardGet = false;

    public static LotteryManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // A second instance destroys itself so Instance always points at the first one.
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        instance = this;
    }

    public int LotteryTryCount
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.LotteryTryCount;
        }
        set
        {
            PlayerDataSaveManager.Instance.PlayerData.LotteryTryCount = value;
        }
    }

    bool HasRewardGet { get => hasRewardGet; set => hasRewardGet = value; }    

    int DiaPriceForLottery
    {        
        get
        {
            // Fixed price in dia for one lottery round.
            return ConstValue.LotteryPrice;
        }
    }

    /// <summary>
    /// Never set false in this class, so the unpaid branch in OnClickLotterySlot is not reached
    /// from here.
    /// </summary>
    bool HasPaidForOpen = true;

    Dictionary<DataItem, int> opendItemsDic = new Dictionary<DataItem, int>();
    List<DataItem> rewardItems;
    List<DataItem> lotteryRewardItems = new List<DataItem>();

    [SerializeField]
    Animator lotterPanelAnim;

    const string lotterPanelIntroKey = "LotteryIntro";
    const string lotterPanelOutroKey = "LotteryOutro";
    const string lotterPanelOpenDoneKey = "OpenDone";

    ItemType[] uniqueTypes = new ItemType[] { ItemType.Tank, ItemType.MainGun, ItemType.SubGun, ItemType.Drone };

    /// <summary>
    /// 뒤집기를 활성화했으면 true, 비활성화 상태면 false
    /// </summary>
    bool isOnTryLotteryNow = false;

    DataItem pickedVerySorryItem;
    DataItem lastPopedItem;

    public bool IsLotteryPanelOn { get => canvas.enabled;  }

    /// <summary>
    /// Buttons are filled only after save data loads; uniqItemDatas needs at least as many entries
    /// as lotteryBtns.
    /// </summary>
    IEnumerator Start()
    {
        // 로드가 완료될 때 까지 대기, 로드가 완료되면 뽑을 수 있는 아이템을 고른다.
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);

        for (int i = 0; i < lotteryBtns.Length; i++)
        {
            lotteryBtns[i].InitData(uniqItemDatas[i]);
        }
    }    

    IEnumerator IeBtnItroAnimPlay ()
    {
        if (waitForNextBtn == null)
        {
            waitForNextBtn = new WaitForSeconds(0.1f);
        }

        // Each button starts its intro 0.1 s after the one before, giving a staggered entrance.
        for (int i = 0; i < lotteryBtns.Length; i++)
        {
            yield return waitForNextBtn;

            lotteryBtns[i].PlayIntroAnim();
        }
    }

    private void UpdateAllBtns ()
    {
        for (int i = 0; i < lotteryBtns.Length; i++)
        {
            lotteryBtns[i].UpdateUI();
        }
    }
    
    /// <summary>
    /// 클릭 이벤트(팝업 직전까지만의)인 경우 구조 포스팅 
    /// </summary>
    public void PostClickOther ()
    {
        EventManager.Instance.EventPost(EVENT_TYPE.ON_CLICK_OTHER);
    }

    void PlayBtnsIntro ()
    {
        StartCoroutine(IeBtnItroAnimPlay());
    }

    public void OnClickLotteryBtnFromMain()
    {
        InitBtnPrice();

        PostClickOther();
        canvas.enabled = true;

        PlayBtnsIntro();
    }

    private void InitBtnPrice ()
    {
        lotteryPriceText.text = DiaPriceForLottery.ToString("N0");
    }

    public void OnClickBackBtn()
    {
        // 보상 슬롯이 보여지고 있을 때 나가기 버튼이 눌렸으면
        if (RewardBtnsObj.activeInHierarchy)
        {
            PostClickOther();
            canvas.enabled = false;
            return;
        }

        // 추첨 슬롯이 보이는 경우 ( 뽑는게 한 번이라도 진행된 경우임 )
        if (isOnTryLotteryNow && !HasRewardGet)
        {
            AlertManager.Instance.MsgAlert(ConstValue.exitAfterUseLotteryAllMsg);
            return;
        }

        SetLotteryTryActive(false);

        UpdateAllBtns();
    }

    public void AddLotterySlot(LotterySlot addSlot)
    {
        if (lotterySlots == null)
            lotterySlots = new List<LotterySlot>();

        // Duplicate registrations are ignored so each slot is reset and filled once.
        if (lotterySlots.Contains(addSlot))
            return;

        lotterySlots.Add(addSlot);
    }

    public void OnClickLotterySlot(LotterySlot clickedSlot)
    {
        // 뽑기권 사용 비용을 지불하지 않으면 클릭을 해도 아무 일도 일어나지 않는다.
        if (!HasPaidForOpen)
        {
            AlertManager.Instance.MsgAlert(ConstValue.exitAfterUseLotteryAllMsg);
            return;
        }

        // Three of a kind already opened: its reveal and reward are on their way.
        if (HasRewardGet || opendItemsDic.ContainsValue(lotteryMaxCountToGet))
        {
            AlertManager.Instance.MsgAlert(ConstValue.tryOtherLotteryMsg);
            return;
        }

        if (clickedSlot.IsOpend)
            return;

        // Removes the drawn item from the pool; opening more than 12 slots returns null and breaks
        // the next steps.
        var rewardItem = GetRewardIteFromRewardItemList();

        AddOpendItemInDic(rewardItem);

        // 보상을 획득한 게 확인된 경우
        if (GetCountOfSameItem(rewardItem) >= lotteryMaxCountToGet)
        {
            clickedSlot.OpenSlot(rewardItem, 1);
            StartCoroutine(IeGiveRewardToClient(clickedSlot));
            return;
        }        

        clickedSlot.OpenSlot(rewardItem);
    }
    
    private void GiveRewardToClient(DataItem rewardItem)
    {
        HasRewardGet = true;
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Get_Item);
        AlertManager.Instance.RewardAlert(string.Format(ConstValue.rewardGetFormat, rewardItem.itemName), rewardItem);
        rewardItem.RewardProcess();
    }
    
    IEnumerator IeGiveRewardToClient(LotterySlot rewardSlot)
    {
        // Waits a frame so the winning slot's open state shows before the reveal starts.
        yield return null;

        lotterPanelAnim.Play(lotterPanelOpenDoneKey);
        usedMarkObj.SetActive(true);

        // Remaining slots are revealed before the reward is granted, so the reward alert shows up
        // after the reveal.
        yield return StartCoroutine(IeOpenRestOfSlot(rewardSlot));

        GiveRewardToClient(rewardSlot.slotItemData);
    }

    IEnumerator IeOpenRestOfSlot(LotterySlot rewardSlot)
    {
        // Slots whose item type matches the winner switch to the reward mark.
        EventManager.Instance.EventPost(EVENT_TYPE.OPEN_REST_LOTTERY_SLOT, rewardSlot);

        WaitForSecondsRealtime waitForOpenNextRestSlot = new WaitForSecondsRealtime(0.1f);

        yield return waitForOpenNextRestSlot;

        // 아직 플레이어가 뽑지 않은 나머지 슬롯을 제시한다.
        for (int i = 0; i < lotterySlots.Count; i++)
        {
            if (!lotterySlots[i].IsOpend) {

                // Unopened slots get filler items for display only; they never come from the pool
                // or count toward a win.
                lotterySlots[i].OpenSlot(GetRandomUniqueItemForOnlyShowRestOfItem(coinReward.itemType), 2);

                yield return waitForOpenNextRestSlot;

                // 상자를 열며 타이밍을 맞춰 소리를 재생
                AudioManager.Instance.PlaySfxByIndex(5);
            }
        }        

        // 마지막 사운드 재생 타이밍을 맞춰주는 waitFor~
        yield return waitForOpenNextRestSlot;
    }

    /// <summary>
    /// 오픈이 완료된 아이템 목록에 아이템을 추가한다.
    /// </summary>
    /// <param name="openedItem"></param>
    private void AddOpendItemInDic (DataItem openedItem)
    {
        // Adds the item with a count of 1 or raises its count by one; the count decides the
        // three-of-a-kind win.
        if (opendItemsDic == null)
            opendItemsDic = new Dictionary<DataItem, int>();

        if (!opendItemsDic.ContainsKey(openedItem))
        {
            opendItemsDic.Add(openedItem, 1);
            return;
        }

        opendItemsDic[openedItem]++;
    }

    bool CheckOpendThreeSameItem(DataItem opendItem)
    {
        if (opendItemsDic == null)
            return false;

        if (!opendItemsDic.ContainsKey(opendItem))
            return false;

        if (opendItemsDic[opendItem] < 3)
            return false;

        return true;
    }

    int GetCountOfSameItem (DataItem compareItem)
    {
        if (opendItemsDic == null)
            return 0;

        if (!opendItemsDic.ContainsKey(compareItem))
            return 0;

        return opendItemsDic[compareItem];
    }

    public void ResetAllLotterySlot ()
    {
        for (int i = 0; i < lotterySlots.Count; i++)
        {
            lotterySlots[i].ResetSlot();
        }
    }

    public void SetLotteryTryActive (bool IsActive)
    {
        isOnTryLotteryNow = IsActive;

        // Intro animation while a round is active, outro when it ends.
        lotterPanelAnim.Play(IsActive ? lotterPanelIntroKey : lotterPanelOutroKey);

        RewardBtnsObj.SetActive(!IsActive);
        
        // IsActive가 false라는 것은 아이템 수령을 전부 끝내지 못한 경우 나가기 버튼을 누른 경우임
        if (!IsActive)
        {
            // Leaving a round replays the preview intro and clears every slot.
            PlayBtnsIntro();
            ResetAllLotterySlot();
        }

        goLotteryBtn.gameObject.SetActive(!IsActive);
    }

    public void OnClickBuyLottery()
    {        
        PostClickOther();

        // Dia is only spent when the balance covers the full price; otherwise nothing changes.
        if (TankManager.Instance.Dia >= DiaPriceForLottery)
        {
            TankManager.Instance.SpendDia(DiaPriceForLottery);

            // The pool is built right after the round starts, so slots must not be opened before
            // this returns.
            SetLotteryTryActive(isOnTryLotteryNow = true);

            InitLotteryRewardItems();

            // Counted only for paid rounds.
            LotteryTryCount++;
            return;
        }

        AlertManager.Instance.MsgAlert(ConstValue.notEnoughDiaMsg);
    }

    private void InitLotteryRewardItems ()
    {
        if (opendItemsDic == null)
            opendItemsDic = new Dictionary<DataItem, int>();

        // Each paid round starts with no opened counts, no last draw and no reward.
        if (opendItemsDic.Count > 0)
            opendItemsDic.Clear();

        if (lotteryRewardItems == null)
            lotteryRewardItems = new List<DataItem>();

        if (lotteryRewardItems.Count > 0)
            lotteryRewardItems.Clear();

        lastPopedItem = null;
        HasRewardGet = false;
        usedMarkObj.SetActive(false);

        // Each type puts in 2 copies, or 3 with a 5% chance; a sold-out or missing type puts coins
        // in instead. Example: four types with no extra copies gives 8 items, plus 4 coins, for
        // 12.
        PushItemTwoTimesInToRewardItemsAndSameIndexPushOneMore(GetTankItem());
        PushItemTwoTimesInToRewardItemsAndSameIndexPushOneMore(GetMainGun());
        PushItemTwoTimesInToRewardItemsAndSameIndexPushOneMore(GetSubGun());
        PushItemTwoTimesInToRewardItemsAndSameIndexPushOneMore(GetDrone());

        // 사이즈가 12가 되지 않았다면 코인을 넣어줌
        for (int i = lotteryRewardItems.Count; i < 12; i++)
        {
            lotteryRewardItems.Add(coinReward);
        }
    }

    /// <summary>
    /// <para>
    /// lotteryRewardItems에 아이템을 두 번 넣어주며 넣은 아이템은 사실 이번 추첨에 나온 아이템이 아닙니다.
    /// </para> 
    /// <para>
    /// 기획 상 무구 게임
    /// 참여자가 12개의 버튼 중 하나만 선택할 수 있으며, 나머지는 참여자가 선택할 수 없고
    /// 오직 "내가 당첨된 아이템", "동일하게 당첨된 아이템", "꽝"으로 이루어져 있습니다.
    /// 이 중 "동일하게 당첨된 아이템은" 앞서 설명한 "내가 당첨된 아이템"과 동일합니다.
    /// 특히 여기서는 앞서 설명한 각각의 상황이 같이 쓰입니다.
    /// 즉 두 번을 연달아 넣는건 "내가 당첨된 아이템"을 두 개를 넣는건 "동일하게 당첨된 아이템" 
    /// 이 두 아이템은 정확히 같은 아이템을 넣어줍니다.
    /// </para> 
    /// </summary>
    /// <param name="pushItem"></param>
    private void PushItemTwoTimesInToRewardItemsAndSameIndexPushOneMore (DataItem pushItem)
    {
        // pickedVerySorryItem is written but never read in this class.
        pickedVerySorryItem = pushItem;

        if (pushItem == null)
        {
            pushItem = coinReward;
        }

        lotteryRewardItems.Add(pushItem);
        lotteryRewardItems.Add(pushItem);

        // The 5% extra copy lets a player win by drawing the same item three times.
        if (Random.Range(0, 100) < 5f)
        {
            lotteryRewardItems.Add(pushItem);
        }
    }

    /// <summary>
    /// 보상 목록에서 아이템을 하나 뽑아 목록에서 제거한다.
    /// </summary>
    /// <returns></returns>
    private DataItem GetRewardIteFromRewardItemList ()
    {
        if (lotteryRewardItems.Count > 0)
        {
            DataItem poped = null;

            // 남은 아이템이 7개보다 많으면, 직전에 나온 아이템과 다른 아이템이 나올 때까지 최대 4번 뽑는다.
            if (lotteryRewardItems.Count > 7)
            {
                int remainChance = 4;

                do
                {
                    remainChance--;
                    poped = lotteryRewardItems[Random.Range(0, lotteryRewardItems.Count)];

                    if (!poped.Equals(lastPopedItem))
                    {
                        break;
                    }
                }
                while (remainChance > 0);
            }
            else
            {
                poped = lotteryRewardItems[Random.Range(0, lotteryRewardItems.Count)];
            }

            lastPopedItem = poped;

            // Remove takes out the first equal entry, which is fine since entries that are equal
            // hold the same item.
            lotteryRewardItems.Remove(poped);
            return poped;
        }

        return null;
    }

    // 제일 마지막에 버튼을 제시할 때 같은 아이템이 나올 수 있도록 변경
    private DataItem GetRandomUniqueItemForOnlyShowRestOfItem (ItemType exceptType)
    {
        DataItem itemData = coinReward;
        // repeat is 0 to 4: with 0 the result is coins, else the type at repeat - 1.
        int repeat = Random.Range(0, uniqueTypes.Length + 1);

        for (int i = 0; i < repeat; i++)
        {
            // Skips the winner's type, though coinReward's type is what callers pass.
            if (uniqueTypes[i].Equals(exceptType))
                continue;

            switch (uniqueTypes[i])
            {
                case ItemType.Tank:
                    // Find may return null when no lottery item of that type exists.
                    itemData = PlayerDataSaveManager.Instance.tankAsItems.Find((obj) => { return obj.buyType.Equals(BuyType.Lottery); });
                    break;

                case ItemType.MainGun:
                    itemData = PlayerDataSaveManager.Instance.mainGunItems.Find((obj) => { return obj.buyType.Equals(BuyType.Lottery); });
                    break;

                case ItemType.SubGun:
                    itemData = PlayerDataSaveManager.Instance.subGunItems.Find((obj) => { return obj.buyType.Equals(BuyType.Lottery); });
                    break;

                case ItemType.Drone:
                    itemData = PlayerDataSaveManager.Instance.droneItems.Find((obj) => { return obj.buyType.Equals(BuyType.Lottery); });
                    break;
            }
        }

        return itemData;
    }

    private DataItem GetTankItem ()
    {
        // Only lottery items that are not sold out can go into a round's pool.
        return PlayerDataSaveManager.Instance.tankAsItems.Find((obj) => { return obj.buyType.Equals(BuyType.Lottery) && !obj.IsSoldOut; });
    }

    private DataItem GetMainGun ()
    {
        return PlayerDataSaveManager.Instance.mainGunItems.Find((obj) => { return obj.buyType.Equals(BuyType.Lottery) && !obj.IsSoldOut; });
    }

    private DataItem GetSubGun ()
    {
        return PlayerDataSaveManager.Instance.subGunItems.Find((obj) => { return obj.buyType.Equals(BuyType.Lottery) && !obj.IsSoldOut; });
    }

    private DataItem GetDrone()
    {
        return PlayerDataSaveManager.Instance.droneItems.Find((obj) => { return obj.buyType.Equals(BuyType.Lottery) && !obj.IsSoldOut; });
    }

    public void OnClickUsedMark ()
    {        
        // 한 번도 보상을 받지 않았으면, 이 버튼은 눌러도 아무런 이벤트가 일어나지 않아야 한다.
        if (!HasRewardGet)
            return;

        // Rebuying clears the slots first so the new round starts with every slot closed.
        AlertManager.Instance.CallbackAlert(ConstValue.lotteryRebuyMsg, ConstValue.rebuyMsg, delegate {
            ResetAllLotterySlot();
            OnClickBuyLottery();
        }, ConstValue.clostMsg, OnClickBackBtn);
    }
}
