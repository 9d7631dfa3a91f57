/*
 * Runs a timed roulette: a free spin becomes available once a stored next-spin time has passed,
 * and a rewarded ad can reset that time when its own cooldown ends. OnClickWetherTryingRoulette
 * grants a one-use chance and starts StartRolling, which picks a random start among the machine
 * slots that Start builds from shuffled roulette items. The spin coroutine scrolls a short column
 * of reward slots upward and advances the selected machine slot each time the column passes one
 * slot height. It slows down over four seconds, then awards the last selected item.
 * IsHaveChanceToRolling and IsRollingNow are shared flags that gate the buttons, and both stored
 * times live in PlayerData and are saved by the methods that set them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class SlotMachineManager : MonoBehaviour {

    private static SlotMachineManager instance;
    [SerializeField]
    private Canvas rouletteCanvas;
    [SerializeField]
    private Animator screenPanelAnim;
    
    private const string screenTurnOnKey = "TurnOn";
    private const string screenTurnOffKey = "TurnOff";

    [SerializeField]
    private Image rollingBtnImg;
    [SerializeField]
    private Text getChanceLeftText;
    [SerializeField]
    private Text getChanceRightText;
    [SerializeField]
    private Text getChanceLongMidText;

    [SerializeField]
    private CanvasGroup getChanceCg;
    [SerializeField]
    private GameObject getChanceBtnImgObj;
    [SerializeField]
    private GameObject getChanceAdsImgObj;

    [Space(20)]
    [SerializeField]
    private Button getSlotChanceBtn;

    [Space(20)]
    [SerializeField]
    private Button tryRouletteBtn;
        
    [SerializeField]
    private RouletteSlot rouletteSlotPrefab;
    [SerializeField]
    private GameObject rouletteSlotRootObj;

    [SerializeField]
    private GameObject rewardSlotEmptyObj;
    private List<RouletteSlot> rouletteSlots;
    /// <summary>
    /// InitRewardItems replaces this with the number of roulette items, so the initial 12 only
    /// holds until Start finishes loading.
    /// </summary>
    private int rouletteSlotAmount = 12;
    [SerializeField]
    private int rewardSlotAmount = 3;

    public static SlotMachineManager Instance { get { return instance; } }
    [SerializeField]
    private int waitHoursForNextRoulette = 12;
    [SerializeField]
    private int waitHoursForNextAds = 1;

    [SerializeField]
    private RouletteRewardSlot rewardSlotPrefab;
    [SerializeField]
    private GameObject rewardScrollRootObj;
    private RectTransform rewardScrollRootRectTrs;

    private List<RouletteRewardSlot> rewardSlots;

    [SerializeField]
    private List<DataItem> rewardItems;
    [SerializeField]
    private DataItem[] randomSortedRewardItems;

    /// <summary>
    /// Item of the most recently selected machine slot; whatever it holds when the spin ends is the
    /// reward.
    /// </summary>
    DataItem currentDataItem;

    /// <summary>
    /// One reused 60-second wait for the panel refresh loop; the value it reads is a compile-time
    /// constant, so its later declaration does not matter.
    /// </summary>
    WaitForSeconds waitForNextCheck = new WaitForSeconds(minSeconds);
    const float minSeconds = 60;
    const float hourSeconds = 3600;

    /// <summary>
    /// Multiplies the starting spin speed of 600 units per second.
    /// </summary>
    [SerializeField]
    [Range(1,10)]
    private float rollingSpeed = 1;
    [SerializeField]
    private float rewardSlotHeight = 190;

    private void Awake()
    {
        InitInstance();
    }
    private void InitInstance()
    {
        // A second manager destroys its own GameObject at once and leaves the first as Instance.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Reads and writes the PlayerData field directly; the setter does not save, and the Set
    /// methods below call Save after writing.
    /// </summary>
    public System.DateTime nextRouletteTime
    {
        get { return PlayerDataSaveManager.Instance.PlayerData.NextRouletteTime; }
        set { PlayerDataSaveManager.Instance.PlayerData.NextRouletteTime = value; }
    }
    public System.DateTime nextAdsAbleTime
    {
        get { return PlayerDataSaveManager.Instance.PlayerData.NextRouletteAdsTime; }
        set { PlayerDataSaveManager.Instance.PlayerData.NextRouletteAdsTime = value; }
    }
    
    /// <summary>
    /// Checks run in order: a due free spin shows the centered text at full opacity, an available
    /// ad shows the ad icon with the time texts, and otherwise the button is dimmed to half
    /// opacity, so a due free spin hides the ad option.
    /// </summary>
    private void UpdateOtherPanel()
    {
        //회전 해야하는 차례인가 체크
        bool isMyRollingTime = IsHaveChanceToRolling;
        //회전하러 갈 시간이 되었는가
        bool isTimeToTry = IsAvailabeTimeToTurnOn();
        onText.gameObject.SetActive(isMyRollingTime);
        offText.gameObject.SetActive(!isMyRollingTime);

        //텍스트 업데이트
        UpdateBtnTimeText();
        
        //회전 시도 가능한 시간이라면
        if (isTimeToTry)
        {
            getChanceLongMidText.gameObject.SetActive(true);
            getChanceLeftText.gameObject.SetActive(false);
            getChanceRightText.gameObject.SetActive(false);

            getChanceBtnImgObj.SetActive(true);
            getChanceAdsImgObj.SetActive(false);

            getChanceCg.alpha = 1;
            return;
        }
        //광고 시청 가능
        if (IsAvailableTimeToWatchAds())
        {
            getChanceLongMidText.gameObject.SetActive(false);
            getChanceLeftText.gameObject.SetActive(true);
            getChanceRightText.gameObject.SetActive(true);

            getChanceBtnImgObj.SetActive(false);
            getChanceAdsImgObj.SetActive(true);

            getChanceCg.alpha = 1;
            return;
        }

        //회전 가능 시간이 아님
        getChanceLongMidText.gameObject.SetActive(false);
        getChanceLeftText.gameObject.SetActive(true);
        getChanceRightText.gameObject.SetActive(true);

        getChanceBtnImgObj.SetActive(true);
        getChanceAdsImgObj.SetActive(false);

        getChanceCg.alpha = 0.5f;
    }
    private void UpdateBtnTimeText()
    {
        //allowTime을 계산해서 컴포넌트에 띄워줌
        System.DateTime now = System.DateTime.Now;
        // Hours and Minutes are components of the remaining span: 1 h 5 min left gives the hour
        // format 1 and 5, 40 min gives the minute format 40, and under a minute or past due gives
        // the seconds text.
        int leftHours = (nextRouletteTime - now).Hours;
        int leftMins = (nextRouletteTime - now).Minutes;

        if (leftHours > 0)
        {
            getChanceRightText.text = string.Format(ConstValue.leftHourFormat, leftHours, leftMins);
            return;
        }
        if (leftMins > 0)
        {
            getChanceRightText.text = string.Format(ConstValue.leftMinFormat, leftMins);
            return;
        }
        getChanceRightText.text = ConstValue.leftSecondsFormat;
        
    }

    private void SetRouletteTryTimeFromNow()
    {
        //시도 가능 시간을 설정
        nextRouletteTime = System.DateTime.Now.AddHours(waitHoursForNextRoulette);
        PlayerDataSaveManager.Instance.Save();

    }
    private void SetRouletteTimeToNow()
    {
        //시도 가능 시간을 설정
        nextRouletteTime = System.DateTime.Now;
        PlayerDataSaveManager.Instance.Save();
    }
    private void SetRoletteAdsTimeFromNow()
    {
        //시도 가능 시간을 설정
        nextAdsAbleTime = System.DateTime.Now.AddHours(waitHoursForNextAds);
        PlayerDataSaveManager.Instance.Save();
    }

    public bool IsAvailabeTimeToTurnOn()
    {
        return nextRouletteTime < System.DateTime.Now;
    }
    private bool IsAvailableTimeToWatchAds()
    {
        return nextAdsAbleTime < System.DateTime.Now;
    }

    public bool IsRoulettePageOn { get { return rouletteCanvas.enabled; } }
    /// <summary>
    /// A running spin only raises an alert and an unused chance only flashes the spin button;
    /// otherwise a due free spin starts its cooldown, grants the chance, opens the screen and
    /// spins, and an available ad plays a rewarded video.
    /// </summary>
    public void OnClickWetherTryingRoulette()
    {
        bool isAvailableTime = IsAvailabeTimeToTurnOn();
        
        //IsHaveChanceToRolling은 저장되지 않는 필드이므로 게임을 껐다 키면 false로 리셋됨
        //IsHaveChanceToRolling을 DB에 저장하는 방식도 가능하지만 사용하는 시점이 광고를 본 후로 시간차가 너무 심함.
        //반드시 플레이어가 광고를 본 후 룰렛을 도는 것은 아니고 어떤 경우에도 광고를 몇분간은 안보여줄 이유도 딱히 없음.

        //광고 후 바로  돌릴 수 있음
        //단 일정시간 후 다시 돌리는 것을 비활성화 시킨 상태에서는 광고 후 돌리지 못함

        if (IsRollingNow)
        {
            AlertManager.Instance.MsgAlert(ConstValue.waitForEndOfRollingRouletteMsg);
            return;
        }

        if (IsHaveChanceToRolling)
        {
            ShowRollingBtnGuide();
            return;
        }

        //시간이 안됨 광고를 시청 가능할때 광고를 시청
        if (isAvailableTime)
        {
            // The cooldown starts when the chance is granted, not when the spin ends.
            SetRouletteTryTimeFromNow();

            IsHaveChanceToRolling = true;
            UpdateOtherPanel();

            screenPanelAnim.SetTrigger(screenTurnOnKey);
            OnClickRollingRoulette();
        }
        else
        {
            // With neither the free time nor the ad cooldown passed the click does nothing; the
            // dimmed button shows that state.
            if (!IsAvailableTimeToWatchAds()) { return; }

            // The callback resets the free time to now and starts the ad cooldown, then retries
            // this method one frame later so the strict time check compares against a later clock
            // reading.
            AlsavoMopubManager.Instance.RvShow(() => {
                SetRouletteTimeToNow();
                SetRoletteAdsTimeFromNow();
                UpdateOtherPanel();
                StartCoroutine(IeDoActionNextFrame(OnClickWetherTryingRoulette));
            });
        }
    }
    IEnumerator IeDoActionNextFrame(UnityEngine.Events.UnityAction callback)
    {
        yield return null;
        callback();
    }

    /// <summary>
    /// A single spin allowance kept only in memory; granted in the free-time branch and cleared at
    /// the start of StartRolling.
    /// </summary>
    private bool IsHaveChanceToRolling;
    private Coroutine guideCor;
    private void ShowRollingBtnGuide()
    {
        // Stopping the previous flash first keeps two coroutines from writing the button color at
        // once.
        if (guideCor != null) StopCoroutine(guideCor);
        guideCor = StartCoroutine(IeGuideRouletteBtn());
    }
    private IEnumerator IeGuideRouletteBtn()
    {
        // Four 0.2 s fades alternating white and the free-goods color, about 0.8 s in all, ending
        // on the free-goods color.
        Color orangeColor = ColorSetting.GetFreeGoodsColor(true);
        yield return StartCoroutine(IeRollingBtnImgColorTo(Color.white));
        yield return StartCoroutine(IeRollingBtnImgColorTo(orangeColor));
        yield return StartCoroutine(IeRollingBtnImgColorTo(Color.white));
        yield return StartCoroutine(IeRollingBtnImgColorTo(orangeColor));
        guideCor = null;
    }
    IEnumerator IeRollingBtnImgColorTo(Color colorTo)
    {
        float nowTime = 0;
        float maxTime = 0.2f;
        Color lastColor = colorTo;
        Color currentColor = rollingBtnImg.color;

        while (nowTime < maxTime)
        {
            // Each frame lerps from the already-moved color rather than the start color, so the
            // change speeds up; the assignment after the loop snaps to the exact target.
            currentColor = Color.Lerp(currentColor, lastColor, nowTime / maxTime);
            rollingBtnImg.color = currentColor;

            nowTime += Time.deltaTime;
            yield return null;
        }
        rollingBtnImg.color = lastColor;
    }
    [Space(20)]
    [SerializeField]
    private Text onText;
    [SerializeField]
    private Text offText;

    private Coroutine updateCor;

    /// <summary>
    /// True shows the empty placeholder and hides the reward column; false does the reverse.
    /// </summary>
    public bool IsEmpty {
        get { return rewardSlotEmptyObj.activeInHierarchy; }
        set {
            rewardSlotEmptyObj.SetActive(value);
            rewardScrollRootObj.SetActive(!value); } }

    IEnumerator Start () {

        rewardScrollRootRectTrs = rewardScrollRootObj.GetComponent<RectTransform>();
        getSlotChanceBtn.onClick.RemoveAllListeners();
        getSlotChanceBtn.onClick.AddListener(OnClickWetherTryingRoulette);

        tryRouletteBtn.onClick.RemoveAllListeners();
        tryRouletteBtn.onClick.AddListener(OnClickRollingRoulette);

        //PlayerData 로드가 끝나면 실행
        yield return new WaitUntil(() => { return PlayerDataSaveManager.Instance.IsLoadAll; });

        // The panel reads the saved times, so it and the slot setup wait for PlayerData to finish
        // loading.
        UpdateOtherPanel();
        InitSlotMachine();
    }
    public void OnClickRouletteBtnFromMain()
    {
        rouletteCanvas.enabled = true;

        UpdateOtherPanel();

        // Restarting keeps a single refresh loop if the page is opened again.
        if(updateCor != null) StopCoroutine(updateCor);
        updateCor = StartCoroutine(IeUpdateRouletteUI());
    }
    IEnumerator IeUpdateRouletteUI()
    {
        // The condition is checked after each 60-second wait, so the loop can run up to a minute
        // after the page closes.
        while(rouletteCanvas.enabled)
        {
            UpdateOtherPanel();
            yield return waitForNextCheck;
        }
        updateCor = null;
    }

    public void OnClickBackBtn()
    {
        //아직 사용 가능할때
        if (IsRollingNow || IsHaveChanceToRolling)
        {
            ShowRollingBtnGuide();
            return;
        }
         
        rouletteCanvas.enabled = false;
        screenPanelAnim.SetTrigger(screenTurnOffKey);
    }
    #region SlotMachine
    //플레이어의 모든 아이템 데이터를 불러옴
    //아이템 데이터 중 룰렛에 사용가능한 아이템만 0 to Max로 랜덤섞기
    //랜덤섞인 아이템으로 RouletteSlot(Machine용) 생성
    //랜덤섞인 아이템으로 RewardSlot(SlotSibling용) 3개 생성

    private void InitSlotMachine()
    {
        //가질 수 있는 아이템 데이터 한번 섞기
        InitRewardItems();
        //기계용 슬롯 만들기
        CreateRoulettSlots();
        //스크롤용 슬롯 만들기
        CreateRewardSlots();
    }
    private void InitRewardItems()
    {
        rewardItems = DataItemManager.Instance.GetAllRouletteItems();
        rouletteSlotAmount = rewardItems.Count;

        RandomSortForReward();
    }
    /// <summary>
    /// Builds a random permutation: with three items and draws 2, then 2 again and 0, then 1, item
    /// 0 lands at 2, item 1 at 0 and item 2 at 1.
    /// </summary>
    private void RandomSortForReward()
    {
        randomSortedRewardItems = new DataItem[rewardItems.Count];
        List<int> checkedIndexs = new List<int>();

        for (int i = 0; i < rewardItems.Count; i++)
        {
            int tryCount = 0;
            int randIndex = 0;
            // Each item gets an unused random index; after 80 misses GetRandIndex finds a free one.
            while(tryCount < 80)
            {
                tryCount++;
                randIndex = Random.Range(0, rewardItems.Count);
                if(!checkedIndexs.Contains(randIndex))
                {
                    checkedIndexs.Add(randIndex);
                    break;
                }
            }
            // After 80 draws that all hit taken indexes, checkedIndexs still holds i entries, so
            // GetRandIndex supplies a free index.
            if (checkedIndexs.Count == i) randIndex = GetRandIndex(checkedIndexs, rewardItems.Count);
            randomSortedRewardItems[randIndex] = rewardItems[i];
        }
    }
    /// <summary>
    /// Redraws recursively until it finds an index not yet taken, records it and returns it; it
    /// needs fewer than maxLimit indexes taken.
    /// </summary>
    private int GetRandIndex(List<int> checkedIndexs, int maxLimit)
    {
        int index = Random.Range(0, maxLimit);
        if (checkedIndexs.Contains(index))
        {
            index = GetRandIndex(checkedIndexs, maxLimit);
        }
        else
        {
            checkedIndexs.Add(index);
        }
        return index;
    }
    private int Compare(DataItem x, DataItem y)
    {
        if (Random.Range(0, 2) == 0)
        {
            return 0;
        }
        return 1;
    }

    private void CreateRoulettSlots()
    {
        if (rouletteSlots == null)
        {
            rouletteSlots = new List<RouletteSlot>();
        }
        else
        {
            rouletteSlots.Clear();
        }
        for (int i = 0; i < rouletteSlotAmount; i++)
        {
            // Machine slot k shows randomSortedRewardItems[k], so the shuffle sets the machine
            // order.
            DataItem dataItem = randomSortedRewardItems[i];
            RouletteSlot rouletteSlot = Instantiate<RouletteSlot>(rouletteSlotPrefab, rouletteSlotRootObj.transform);
            rouletteSlots.Add(rouletteSlot);
            rouletteSlot.InitSlot(0, dataItem);
        }
    }
    private const string rewardSlotNameForm = "rewardSlot_{0}";
    private void CreateRewardSlots()
    {
        if (rewardSlots == null)
        {
            rewardSlots = new List<RouletteRewardSlot>();
        }
        else
        {
            rewardSlots.Clear();
        }
        for (int i = 0; i < rewardSlotAmount; i++)
        {
            RouletteRewardSlot rewardSlot = Instantiate<RouletteRewardSlot>(rewardSlotPrefab, rewardScrollRootObj.transform);
            rewardSlots.Add(rewardSlot);
            rewardSlot.name = string.Format(rewardSlotNameForm, i);
        }

        // The column stays hidden behind the placeholder until StartRolling sets IsEmpty to false.
        IsEmpty = true;
    }


    #endregion

    //돌리기 시작
    bool IsRollingNow = false;
    public void OnClickRollingRoulette()
    {
        if (IsRollingNow) { return; }
        if (!IsHaveChanceToRolling)
        {
            AlertManager.Instance.MsgAlert(ConstValue.rouletteGuideMsg);
            return;
        }
        StartRolling();
    }
    int currentChangeCount = 0;
    /// <summary>
    /// With three reward slots, a change count of 4 gives current 1 and next 2, and 5 gives current
    /// 2 and next 0.
    /// </summary>
    private int CurrentRewardSlotIndex { get { return currentChangeCount % rewardSlotAmount; } }
    private int NextRewardSlotIndex { get { return (CurrentRewardSlotIndex + 1) % rewardSlotAmount; } }

    int currentIndex;
    private int CurrentRouletteIndex {
        get { return currentIndex; }
        // The setter wraps the value, so with 10 slots CurrentRouletteIndex++ from 9 gives 0.
        set { value = value % rouletteSlotAmount; currentIndex = value; } }

    private int NextRouletteIndex { get { return (CurrentRouletteIndex + 1) % rouletteSlotAmount; } }
    private void StartRolling()
    {
        //할당량 하나 제거
        IsHaveChanceToRolling = false;
        UpdateOtherPanel();

        //시작
        IsRollingNow = true;
        IsEmpty = false;
        // Unselects the slot left selected by the previous spin before a new start index replaces
        // CurrentRouletteIndex.
        UnSelectLastSlot();
        // The start index is any of the machine's slots.
        CurrentRouletteIndex = Random.Range(0, rouletteSlotAmount);

        currentChangeCount = 0;
        // With the count at zero, reward slot 0 shows the start item and slot 1 the one after it.
        SetCurrentRewardSlotAndNextSlot();

        StartCoroutine(IeRollingRoulette());
    }
    private void SetCurrentRewardSlotAndNextSlot()
    {
        SetRewardSlot(CurrentRewardSlotIndex, GetDataItemInSlotByIndex(CurrentRouletteIndex));
        SetRewardSlot(NextRewardSlotIndex, GetDataItemInSlotByIndex(NextRouletteIndex));
    }
    private void SetRewardSlot(int index, DataItem dataItem)
    {
        rewardSlots[index].UpdateRewardSlot(dataItem);
    }
    private DataItem GetDataItemInSlotByIndex(int index)
    {
        return rouletteSlots[index].dataItem;
    }
    
    //기계 슬롯 효과 및 선택
    private void SelectRouletteSlot(int index)
    {
        // The previously selected slot is the one before index, wrapping from 0 to the last slot.
        int lastIndex = index == 0 ? rouletteSlots.Count - 1 : index - 1;
        rouletteSlots[lastIndex].UnSelect();
        rouletteSlots[index].Select();
        // This write decides the reward when the spin stops.
        currentDataItem = rouletteSlots[index].dataItem;

        AudioManager.Instance.PlaySfxByIndex(1);
    }
    private void UnSelectLastSlot()
    {
        rouletteSlots[CurrentRouletteIndex].UnSelect();
    }
    IEnumerator IeRollingRoulette()
    {
        //처음 아주 빠르게 움직이다가
        float accTime = 0;
        float maxTime = 4;
        float currentTime = accTime;
        float rollSpeed =  600 * rollingSpeed;
        float finishMoveSpeed = 0;
        float currentMoveSpeed = rollSpeed;
        //감속해서 멈추기
        while (currentTime < maxTime)
        {
            // The speed moves toward zero by a share of deltaTime times elapsed/4, so braking
            // grows over time: at 2 s with a 0.02 s frame it drops 1%; the loop ends at 4 s
            // whatever speed remains.
            currentMoveSpeed = Mathf.Lerp(currentMoveSpeed, finishMoveSpeed, Time.deltaTime * currentTime / maxTime);
            //Y축으로 지속적인 이동
            MoveRewardSlotTo(currentMoveSpeed);
            currentTime += Time.deltaTime;
            yield return null;
        }
        //한칸 내려간 상태에서 멈추기 때문에 이상태에서는 보상 슬롯에 아이템이 2개가 출력됨
        //최종 하나의 슬롯만 출력되도록 두번째 슬롯은 0으로 이동 시키기
        yield return StartCoroutine(IeLastRewardSlotToZero());

        //1. 완전히 멈춘뒤 슬롯머신 문 닫기
        screenPanelAnim.SetTrigger(screenTurnOffKey);
        // Only after the column settles do the click handlers stop treating a spin as running.
        IsRollingNow = false;

        //2. 뽑힌 슬롯의 보상 아이템 가지기
        DataItem dataItem = currentDataItem;
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Get_Item);
        AlertManager.Instance.RewardAlert(string.Format(ConstValue.rewardGetFormat, dataItem.itemInfoString), dataItem);
        dataItem.RewardProcess();
        UpdateOtherPanel();
    }
    private void MoveRewardSlotTo(float moveSpeed)
    {
        // At 600 units per second and 60 frames per second the column rises 10 units a frame,
        // about 19 frames per 190-unit step.
        rewardScrollRootRectTrs.anchoredPosition +=  Vector2.up * moveSpeed * Time.deltaTime;

        CheckScrollPosAndSelectNext();
    }

    private void CheckScrollPosAndSelectNext()
    {
        float targetY = rewardSlotHeight;

        // Crossing one slot height rotates the slot that scrolled past to the end, advances the
        // selection, refills the pair and resets y to zero; any overshoot is dropped, so at most
        // one step occurs per frame.
        if (rewardScrollRootRectTrs.anchoredPosition.y > targetY)
        {
            SetCurrentRewardSlotToLastSibilingIndex();
            CurrentRouletteIndex++;

            currentChangeCount++;
            SelectRouletteSlot(CurrentRouletteIndex);
            SetCurrentRewardSlotAndNextSlot();
            rewardScrollRootRectTrs.anchoredPosition = Vector2.zero;
        }
    }

    //희안하게 SetSibling함수 여러개가 중첩되서 실행될 때가 있음, 한번 호출시 한번만 움직이도록 함수로 빼기
    private void SetCurrentRewardSlotToLastSibilingIndex()
    {
        // Runs before currentChangeCount increments, so it moves the slot that just scrolled past.
        rewardSlots[CurrentRewardSlotIndex].SetLastSibling();
    }
    IEnumerator IeLastRewardSlotToZero()
    {
        float nowTime = 0;
        float maxTime = 2; //슬롯은 정지하지만 슬롯이 원위치될 때까지도 잔동시간을 준다.
        Vector2 moveTo = Vector2.zero;
        while(nowTime < maxTime)
        {
            // Lerping from the current position with t = elapsed/2 settles faster as time passes;
            // the line after the loop snaps to exactly zero.
            rewardScrollRootRectTrs.anchoredPosition = Vector2.LerpUnclamped(rewardScrollRootRectTrs.anchoredPosition, moveTo, nowTime / maxTime);
            nowTime += Time.deltaTime;
            yield return null;
        }
        rewardScrollRootRectTrs.anchoredPosition = moveTo;
    }

}
