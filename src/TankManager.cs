/*
 * Singleton that drives the player's tank. It swaps the equipped tank body and its slot group,
 * reads and writes coin and dia through PlayerDataSaveManager with saves and view refreshes, moves
 * the tank from joystick input each frame inside camera-derived bounds, and reacts to start,
 * clear, fail and death events. isTankAlive gates all movement in Update, while slowRate and
 * extraMoveSpeed scale it. Start caches mainCamera, which InitVisiableArea, InitJoyStickArea and
 * GoodsEffectPos need before they can be used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class TankManager : MonoBehaviour
{
    private static TankManager instance;

    const string playAnim = "Play";
    const string idleAnim = "Idle";
    const string deadAnim = "Dead";
    const string damagedAnim = "TankDamaged";


    public static TankManager Instance => instance;

    /// <summary>
    /// The first instance wins; a later copy is destroyed immediately inside Awake, so its Start
    /// never registers a second set of event listeners.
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

    [Space]
    [SerializeField] SpriteRenderer sr;
    [SerializeField] SpriteRenderer shadowSr;

    [SerializeField] GameObject[] tankChildObjs;

    [SerializeField] TankSlotGroup[] slotGroups;

    [SerializeField] TireAnimationController tireAnimationController;

    /// <summary>
    /// This public field hides the inherited Component.transform, so every use of transform in this
    /// class points at whatever is assigned here in the inspector, not necessarily this component's
    /// own transform.
    /// </summary>
    public Transform transform;


    [SerializeField] GameObject tankSlotParent;
    [SerializeField] Transform initPosTrs;

    /// <summary>
    /// Read from saved player data on every access, so it changes as soon as IeUpdateTankSlot
    /// writes the new index.
    /// </summary>
    public int currentUsedTankIndex => PlayerDataSaveManager.Instance.PlayerData.currentUsedTankIndex;


    [SerializeField] IngameTank tank;

    /// <summary>
    /// The getter indexes tankAsItems by the saved index. The setter assigns nothing directly: it
    /// starts IeUpdateTankSlot, so the switch takes effect a frame later.
    /// </summary>
    public DataTankAsItem TankData
    {
        get => PlayerDataSaveManager.Instance.tankAsItems[PlayerDataSaveManager.Instance.PlayerData.currentUsedTankIndex];
        set => StartCoroutine(IeUpdateTankSlot(value));
    }

    /// <summary>
    /// EquipTank is posted before anything changes, then one frame passes. Because the new index
    /// stored is value.linkedSlotGroupIndex, and TankData then reads tankAsItems at that same
    /// number, the code relies on each tank's position in tankAsItems matching its
    /// linkedSlotGroupIndex.
    /// </summary>
    private IEnumerator IeUpdateTankSlot(DataTankAsItem value)
    {
        EventManager.Instance.EventPost(ConstValue.EventCode.EquipTank, this);
        yield return null;
        // The index has not changed yet, so TankData still names the old tank here and this hides
        // the old slot group.
        slotGroups[TankData.linkedSlotGroupIndex].SetActive(false);
        PlayerDataSaveManager.Instance.PlayerData.currentUsedTankIndex = value.linkedSlotGroupIndex;
        // Saved here: the body slot saves right after setting TankData, a frame before this switch.
        PlayerDataSaveManager.Instance.Save();

        // tankSlotParent is repointed so that SetTankActive toggles the newly shown group.
        tankSlotParent = slotGroups[currentUsedTankIndex].gameObject;
        slotGroups[TankData.linkedSlotGroupIndex].SetActive(true);

        tireAnimationController.SetCurrentTireByTankData(TankData);

        sr.sprite = TankData.itemSprites[0];
        shadowSr.sprite = TankData.itemSprites[0];

        // The collider is cast to BoxCollider2D for the size, so tankBodyCol must be a box
        // collider.
        tankBodyCol.offset = TankData.colOffset;
        ((BoxCollider2D)tankBodyCol).size = TankData.colSize;

        // Setting IsSimulation hides the simulation tank and recomputes the visible bounds from
        // the main camera.
        IsSimulation = false;

        TankSlotGroup slotGroup = slotGroups[currentUsedTankIndex];
        // Re-equips saved items into the new group, skipping empty entries and occupied slots. A
        // missing slot or a type mismatch ends the whole coroutine, so any entries after it stay
        // unequipped.
        foreach (var item in TankData.slotDatas)
        {
            if (item.itemData == null)
                continue;
            
            TankSlot slot = slotGroup.GetTankSlotByIndex(item.slotIndex);

            if (slot == null)
                yield break;
            if (slot.item != null)
                continue;

            if (!slot.SlotType.Equals(item.slotType))
                yield break;

            slot.EquipItem(item.itemData);
        }
    }

    /// <summary>
    /// Only entries whose mountingWeaponIndex is -1 are filled, each with the best remaining weapon
    /// of the slot's type. A missing or mismatched slot stops the loop. EquipItem is called without
    /// saving, so one Save at the end covers every change.
    /// </summary>
    public void AutoSetIntoEmptySlot()
    {
        TankSlotGroup slotGroup = slotGroups[currentUsedTankIndex];
        foreach (var item in TankData.slotDatas)
        {
            if (item.mountingWeaponIndex != -1)
                continue;
            
            TankSlot slot = slotGroup.GetTankSlotByIndex(item.slotIndex);

            if (slot == null)
                break;
            if (slot.item != null)
                continue;

            if (!slot.SlotType.Equals(item.slotType))
                break;

            var value = GetBestWeaponItemFromLeftItemsByType(slot.SlotType);
            if (value == null)
                continue;

            slot.EquipItem(value);
        }

        PlayerDataSaveManager.Instance.Save();
    }
    private DataWeaponItem GetBestWeaponItemFromLeftItemsByType(ItemType type)
    {
        return WeaponBtnManager.Instance.GetDataWeaponItemAmongRestOfItems(type);
    }
    /// <summary>
    /// Unequips every occupied slot of the current group, stopping at the first null entry, then
    /// saves once.
    /// </summary>
    public void TrashAllItemOnNowTank()
    {
        List<TankSlot> tankSlot = slotGroups[currentUsedTankIndex].tankSlots;
        for (int i = 0; i < tankSlot.Count; i++)
        {
            if (tankSlot[i] == null)
                break;
            if (tankSlot[i].item == null)
                continue;
            tankSlot[i].UnEquipItem();
        }

        PlayerDataSaveManager.Instance.Save();
    }
    public int TankMaxHp => TankData.GetTankHp();

    #region IsSimulation

    /// <summary>
    /// Order matters: the flag is set first, then the simulation tank is shown or hidden, then the
    /// bounds are rebuilt from the camera that matches the mode.
    /// </summary>
    public bool IsSimulation
    {
        get => isSimulation;
        set
        {
            isSimulation = value;
            simulationTank.gameObject.SetActive(isSimulation);
            InitVisiableArea(isSimulation);
        }
    }
    #endregion 

    #region IsTankAlive
    public bool IsTankAlive => isTankAlive;
    public SimultaionTank simulationTank;
    #endregion

    #region PlayGame 
    public bool IsPlayingGame
    {
        get => isPlayingGame;
        private set => isPlayingGame = value;
    }
    #endregion PlayGame

    public void PlayTankDamagedAnimation()
    {
        anim.Play(damagedAnim);
    }
    private bool isSimulation;
    private bool isTankAlive;
    private bool isPlayingGame;

    private const string coingPrefab = "coinPrefab";
    private const string diaPrebs = "diaPref";

    [SerializeField] private Collider2D tankBodyCol;

    #region Anim
    [SerializeField] private Animator anim; 
    #endregion Anim

    #region ContollingTank
    [SerializeField] GameObject controllingObj;
    [SerializeField] Transform controllingTrs;
    #endregion ContollingTank

    #region Setting

    private Coroutine addCoinCor;

    public int CurrentPlanetIndex;

    Coroutine addDiaCor;
    public bool isOnGame = false;

    /// <summary>
    /// The chained assignment clamps before storing, so a result below zero is saved as 0. For
    /// example, Coin 50 plus -80 stores 0.
    /// </summary>
    public int Coin
    {
        get => PlayerDataSaveManager.Instance.PlayerData.Coin;
        set => PlayerDataSaveManager.Instance.PlayerData.Coin = value = Mathf.Clamp(value, 0, int.MaxValue);
    }
    public int Dia
    {
        get => PlayerDataSaveManager.Instance.PlayerData.Dia;
        set
        {
            value = Mathf.Clamp(value, 0, int.MaxValue);
            PlayerDataSaveManager.Instance.PlayerData.Dia = value;
        }
    }
    public int AdsShowCount
    {
        get => PlayerDataSaveManager.Instance.PlayerData.AdsShowCount;
        set => PlayerDataSaveManager.Instance.PlayerData.AdsShowCount = value;
    }
    /// <summary>
    /// Any earlier coroutine is stopped first. That coroutine has already added its amount before
    /// yielding, so only its delayed view refresh is dropped, and the new coroutine then shows the
    /// combined total.
    /// </summary>
    public void AddCoin(int value)
    {
        if (addCoinCor != null)
            StopCoroutine(addCoinCor);

        addCoinCor = StartCoroutine(IeAddCoin(value));
    }
    private IEnumerator IeAddCoin(int value)
    {
        // The effect count is value / 10 + 1 in integer division: 25 coins gives 3 icons, and 0
        // gives 1.
        AlsaVo.GoodsEffectManager.Instance.StartEffect(GoodsEffectPos, 0, value / 10 + 1);


        Coin += value;
        PlayerDataSaveManager.Instance.Save();
        EventManager.Instance.EventPost(ConstValue.EventCode.GetGold, this);
        // Because WaitForSecondsRealtime is used, the coin view updates one real second after the
        // balance changes, whatever Time.timeScale is.
        yield return waitForAddGoods;
        CoinViewManager.Instance.UpdateCoinViews(Coin);
        addCoinCor = null;
    }
    private Vector3 goodsEffectPos = Vector3.zero;
    /// <summary>
    /// Computed lazily on first use, with Vector3.zero marking "not yet computed". Viewport (0.5,
    /// 0.35) becomes a screen point centred horizontally and 35% up from the bottom, which needs
    /// mainCamera to be set by Start.
    /// </summary>
    private Vector3 GoodsEffectPos
    {
        get
        {
            if (goodsEffectPos.Equals(Vector3.zero))
            {
                goodsEffectPos = viewToScreenPos(new Vector3(0.5f, 0.35f, 0));
            }

            return goodsEffectPos;
        }
    }
    public int BestPlanetIndex
    {
        get => PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex;
        // The stored value is clamped to 0..200, so 250 is saved as 200.
        set => PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex = Mathf.Clamp(value, 0, 200);
    }
    public void AddDia(int value)
    {
        if (addDiaCor != null)
            StopCoroutine(addDiaCor);

        addDiaCor = StartCoroutine(IeAddDia(value));
    }
    /// <summary>
    /// Mirrors IeAddCoin but passes the raw value as the effect count and type 1. It still posts
    /// GetGold after the change.
    /// </summary>
    private IEnumerator IeAddDia(int value)
    {
        AlsaVo.GoodsEffectManager.Instance.StartEffect(GoodsEffectPos, 1, value);

        Dia += value;
        PlayerDataSaveManager.Instance.Save();
        EventManager.Instance.EventPost(ConstValue.EventCode.GetGold, this);
        yield return waitForAddGoods;
        CoinViewManager.Instance.UpdateDiaViews(Dia);
        addDiaCor = null;
    }
    #endregion

    private Vector3 viewToScreenPos(Vector3 viewPos)
    {
        return mainCamera.ViewportToScreenPoint(viewPos);
    }

    WaitForSecondsRealtime waitForAddGoods = new WaitForSecondsRealtime(1f);

    #region Shop

    /// <summary>
    /// Spending succeeds only when price is at most the balance. With Dia 100, a price of 30 leaves
    /// 70 and returns true, while a price of 120 changes nothing, shows an alert and returns false.
    /// Unlike AddDia, the view refreshes immediately.
    /// </summary>
    public bool SpendDia(int price)
    {
        if (price <= Dia)
        {
            Dia = Dia - price;
            CoinViewManager.Instance.UpdateDiaViews(Dia);
            EventManager.Instance.EventPost(ConstValue.EventCode.GetGold, this);
            PlayerDataSaveManager.Instance.Save();

            return true;
        }
        else
        {
            AlertManager.Instance.MsgAlert(ConstValue.notEnoughDiaMsg);
            
            return false;
        }
    }
    /// <summary>
    /// Same flow as SpendDia, but for coins: the balance is deducted, refreshed, posted and saved
    /// only when it covers the price.
    /// </summary>
    public bool SpendCoin(int price)
    {
        if (price <= Coin)
        {
            Coin = Coin - price;
            CoinViewManager.Instance.UpdateCoinViews(Coin);
            EventManager.Instance.EventPost(ConstValue.EventCode.GetGold, this);
            PlayerDataSaveManager.Instance.Save();
            return true;
        }
        else
        {
            AlertManager.Instance.MsgAlert(ConstValue.notEnoughCoinMsg);


            return false;
        }
    }

    #endregion

    /// <summary>
    /// Frame rate is capped at 60 and Camera.main is cached before any listener can fire. ClearGame
    /// and FailGame both route to EventListenInGameEnd.
    /// </summary>
    void Start()
    {
        Application.targetFrameRate = 60;
        mainCamera = Camera.main;
        EventManager.Instance.AddListener(ConstValue.EventCode.StartGame, new EventData(gameObject, (Component poster) =>
        {
            EventListenInGameStart();
        }));
        EventManager.Instance.AddListener(ConstValue.EventCode.ClearGame, new EventData(gameObject, (Component poster) =>
        {
            EventListenInGameEnd();
        }));
        EventManager.Instance.AddListener(ConstValue.EventCode.FailGame, new EventData(gameObject, (Component poster) =>
        {
            EventListenInGameEnd();
        }));
        EventManager.Instance.AddListener(ConstValue.EventCode.TankDied, new EventData(gameObject, (Component poster) =>
        {
            anim.Play(deadAnim);
            tank.ShowEffect(10, transform, 1f);
        }));
    }

    #region PlayGame
    [SerializeField] private Camera simulationCamera;

    private Camera mainCamera;

    Rigidbody2D rigid;

    [SerializeField] SpriteRenderer shildSr;

    [SerializeField] Button madButton;

    /// <summary>
    /// The tank is marked alive so Update starts moving it, and its speed multiplier is reset to 1.
    /// A kinematic Rigidbody2D is added on every start, so the collider takes part in physics as a
    /// moving body while its position stays driven by Translate.
    /// </summary>
    public void EventListenInGameStart()
    {
        AudioManager.Instance.PlayBgmByIndex(1);

        isOnGame = true;
        anim.Play(playAnim);
        isTankAlive = true;

        IsPlayingGame = true;
        IsSimulation = false;

        SetTankSpeed();

        tank.GetComponent<Collider2D>().enabled = true;

        rigid = tank.gameObject.AddComponent<Rigidbody2D>();
        rigid.bodyType = RigidbodyType2D.Kinematic;
    }

    /// <summary>
    /// Destroys the body added at game start. Clearing isTankAlive makes Update return early, so
    /// movement stops.
    /// </summary>
    public void EventListenInGameEnd()
    {
        AudioManager.Instance.PlayBgmByIndex(0);

        Destroy(rigid);
        isTankAlive = false;
        isOnGame = false;
    }
    /// <summary>
    /// Restores normal time scale, then hides the shield and the tank visuals, resets the pose from
    /// initPosTrs and plays the idle animation.
    /// </summary>
    public void DeadTank()
    {
        //Time Scale
        Time.timeScale = 1;
        isTankAlive = false;
        SetShild(false);
        SetTankActive(false);
        InitTank();
        anim.Play(idleAnim);
    }
    /// <summary>
    /// Position and scale go to the transform field, but the rotation goes to controllingObj.
    /// </summary>
    private void InitTank()
    {
        IsPlayingGame = false;

        transform.position = initPosTrs.position;

        controllingObj.transform.rotation = initPosTrs.rotation;

        transform.localScale = initPosTrs.localScale;

        tank.GetComponent<Collider2D>().enabled = false;
    }
    #endregion PlayGame

    #region TankActiveSetting
    /// <summary>
    /// Shows or hides the body sprite, the current slot group, the body collider and every extra
    /// child object together.
    /// </summary>
    public void SetTankActive(bool isActive)
    {
        sr.enabled = isActive;
        tankSlotParent.SetActive(isActive);
        tankBodyCol.enabled = isActive;

        for (int i = 0; i < tankChildObjs.Length; i++)
        {
            tankChildObjs[i].SetActive(isActive);
        }
    }
    /// <summary>
    /// Counts occupied slots in the current group and stops at the first null entry. Hidden slots
    /// are added separately by GetEquipedAllSlotCount.
    /// </summary>
    public int GetEquipedTankSlotCount()
    {
        int count = 0;
        List<TankSlot> tankSlots = slotGroups[currentUsedTankIndex].tankSlots;

        for (int i = 0; i < tankSlots.Count; i++)
        {
            if (tankSlots[i] == null)
                break;
            if (tankSlots[i].item == null)
                continue;

            count++;
        }

        return count;
    }
    public bool IsTankHasAnyWeapone()
    {
        return GetEquipedTankSlotCount() > 0;
    }
    public int GetHiddenSlotCount()
    {

        return slotGroups[currentUsedTankIndex].CountOfHiddenSlot;
    }
    public int GetEquipedAllSlotCount()
    {
        return GetEquipedTankSlotCount() + GetHiddenSlotCount();
    }
    public void SetShild(bool isOn)
    {
        shildSr.gameObject.SetActive(isOn);
    }
    public void SetShildAlpa(float alpa)
    {
        Color color = shildSr.color;

        color.a = alpa;
        shildSr.color = color;
    }
    #endregion TankActiveSetting
    #region Visualble 

    [SerializeField]
    Vector2 leftTopLimitForJoystick = Vector2.zero, rightBotLimitForJoystick = Vector2.zero;

    [SerializeField]
    Vector3 leftTopPos,
        rightBotPos;

    Vector3 leftTopOffsetPos,
        rightBotOffsetPos;

    /// <summary>
    /// World-space margin added around the camera edges, so objects count as visible slightly
    /// beyond the screen.
    /// </summary>
    float offset = 1.3f;
    float joystickMoveSpeed;
    float rotationSpeed = 40f;

    Vector2 joystickDir;
    Vector3 lastPos;
    Vector2 lastJoystickLimit = Vector2.zero;
    Vector3 viewPos;

    int tireAnimIndex;

    public float moveSpeed = 1f;
    float slowRate = 1;

    public float extraMoveSpeed = 1f;
    /// <summary>
    /// Called with no argument at game start, which resets the multiplier to 1.
    /// </summary>
    public void SetTankSpeed(float speed = 1)
    {
        extraMoveSpeed = speed;
    }

    /// <summary>
    /// Viewport corners at depth 10 are turned into world points, then pushed outward by offset.
    /// For example, a left-top corner of (-3, 5) becomes (-4.3, 6.3). Joystick limits are always
    /// taken from the main camera, even in simulation.
    /// </summary>
    public void InitVisiableArea(bool isSimulation)
    {
        if (!isSimulation)
        {
            leftTopPos = mainCamera.ViewportToWorldPoint(new Vector3(0f, 1f, 10));
            rightBotPos = mainCamera.ViewportToWorldPoint(new Vector3(1f, 0f, 10));
        }
        else
        {
            leftTopPos = simulationCamera.ViewportToWorldPoint(new Vector3(0f, 1f, 10));
            rightBotPos = simulationCamera.ViewportToWorldPoint(new Vector3(1f, 0f, 10));
        }

        leftTopOffsetPos = leftTopPos + new Vector3(-offset, offset, 0);
        rightBotOffsetPos = rightBotPos + new Vector3(offset, -offset, 0);

        InitJoyStickArea();
    }
    /// <summary>
    /// Inner box from 5% to 95% of width and 10% to 90% of height. The Vector2 argument means a
    /// viewport depth of 0, unlike the depth of 10 used for the visible area.
    /// </summary>
    public void InitJoyStickArea()
    {
        leftTopLimitForJoystick = mainCamera.ViewportToWorldPoint(new Vector2(0.05f, 0.9f));
        rightBotLimitForJoystick = mainCamera.ViewportToWorldPoint(new Vector2(0.95f, 0.1f));
    }

    Coroutine InitVisiableAreaCor;
    /// <summary>
    /// Restarts the delay on each call, so only the latest request recomputes the area.
    /// </summary>
    public void InitVisiableArea(bool isSimulation, float delay)
    {
        if (InitVisiableAreaCor != null)
            StopCoroutine(InitVisiableAreaCor);

        InitVisiableAreaCor = StartCoroutine(IeInitVisiableArea(isSimulation, delay));
    }
    private IEnumerator IeInitVisiableArea(bool isSiumultaion, float delay)
    {
        yield return new WaitForSeconds(delay);
        InitVisiableArea(isSiumultaion);
        InitVisiableAreaCor = null;
    }
    /// <summary>
    /// Strictly inside the expanded box; a point exactly on an edge counts as not visible.
    /// </summary>
    public bool CheckVisiable(Vector3 currentPos)
    {
        //left
        if (leftTopOffsetPos.x >= currentPos.x)
            return false;
        //right
        if (rightBotOffsetPos.x <= currentPos.x)
            return false;
        //top
        if (leftTopOffsetPos.y <= currentPos.y)
            return false;
        //bot
        if (rightBotOffsetPos.y >= currentPos.y)
            return false;
        return true;
    }
    #endregion

    /// <summary>
    /// The tire animation is switched only when tireAnimIndex changes between 0 (idle) and 1
    /// (moving), so it is not restarted every frame.
    /// </summary>
    private void Update()
    {
        if (!IsTankAlive)
            return;
        if (JoystickController.vector.Equals(Vector2.zero))
        {
            if (tireAnimIndex != 0)
            {
                tireAnimIndex = 0;
                tireAnimationController.PlayIdleAnim();
            }

            return;
        }

        if (JoystickController.vector.Equals(Vector2.zero))
        {
            if (tireAnimIndex != 0)
            {
                tireAnimIndex = 0;
                tireAnimationController.PlayIdleAnim();
            }
            return;
        }
        else
        {
            if (tireAnimIndex != 1)
            {
                tireAnimIndex = 1;
                tireAnimationController.PlayMoveAnim();
            }
        }

        joystickMoveSpeed = JoystickController.moveSpeed;
        joystickDir = JoystickController.vector.normalized;

        // Past a joystick limit, input pushing further out is replaced by a small inward
        // component. For example, beyond the right limit an x of 0.8 becomes -0.1. The result is
        // not renormalized.
        if (rightBotLimitForJoystick.x < transform.position.x && joystickDir.x > 0)
        {
            joystickDir.x = -0.1f;
        }

        if (leftTopLimitForJoystick.x > transform.position.x && joystickDir.x < 0)
        {
            joystickDir.x = 0.1f;
        }

        if (leftTopLimitForJoystick.y < transform.position.y && joystickDir.y > 0)
        {
            joystickDir.y = -0.1f;
        }

        if (rightBotLimitForJoystick.y > transform.position.y && joystickDir.y < 0)
        {
            joystickDir.y = 0.1f;
        }



        if (joystickDir.Equals(Vector2.zero))
            joystickMoveSpeed = 0;

        lastPos = transform.position;

        // The tank moves along the current facing, not along the raw joystick direction. The
        // facing turns toward the joystick with a Lerp factor of rotationSpeed * deltaTime, about
        // 0.67 at 60 fps, and it snaps fully once deltaTime reaches 0.025, because Lerp clamps t
        // at 1.
        transform.Translate(controllingTrs.up * joystickMoveSpeed * Time.deltaTime * moveSpeed * slowRate * extraMoveSpeed * TankData.tankSpeed, Space.World);
        controllingTrs.up = Vector3.Lerp(controllingTrs.up, joystickDir, rotationSpeed * Time.deltaTime);
    }

    private void SwitchTank(DataTankAsItem tankData)
    {
        sr.sprite = tankData.itemSprites[0];
        shadowSr.sprite = tankData.itemSprites[0];
    }

    #region Slow
    Coroutine slowCor;
    /// <summary>
    /// A new slow replaces any running one, so the latest rate applies and the 0.8 second timer
    /// restarts. A text is shown at the tank position.
    /// </summary>
    public void Slow(float slowRate)
    {
        if (slowCor != null)
            StopCoroutine(slowCor);

        slowCor = StartCoroutine(IeSlowCuz(slowRate));

        DamageUiManager.Instance.ShowTextUI(ConstValue.slowMsg, transform.position);
    }
    WaitForSeconds waitForSlowFree = new WaitForSeconds(0.8f);
    /// <summary>
    /// The wait uses scaled time, so the slow lasts longer while Time.timeScale is below 1.
    /// </summary>
    private IEnumerator IeSlowCuz(float slowRate)
    {
        this.slowRate = slowRate;

        yield return waitForSlowFree;

        this.slowRate = 1f;
        slowCor = null;
    }
    #endregion
}
