/*
 * A weapon item that sits on a TankSlot, draws its sprites at layered sorting orders, and reacts
 * to game events. IngameStart starts the attack and rotation coroutines. IngameEnd and IngameFail
 * stop them and reset the pose, and only IngameEnd reports the run's damage to
 * GunDamageCalculator. A mouse press outside play and panels hands the item to a pooled dragging
 * item and empties its slot. SetItemData re-runs InitItem, so new data immediately refreshes the
 * visuals.
 */
using System.Collections;
using UnityEngine;

public class EquipableItem : Item
{
    #region Variables

    // Component
    private Transform   transform;

    [SerializeField]
    private Transform   shootPosTrs;
    [SerializeField]
    private SpriteRenderer[]  spriteRenderes;
    [SerializeField]
    private TankSlot    linkedSlot;

    // Damage Per Run
    private int totalDamageFromCurrentGame;
    /// <summary>
    /// Zeroed at each IngameStart and handed to GunDamageCalculator at IngameEnd.
    /// </summary>
    public int TotalDamageFromCurrentGame
    {
        get
        {
            return totalDamageFromCurrentGame;
        }
        set
        {
            totalDamageFromCurrentGame = Mathf.Min(value, int.MaxValue);
        }
    }

    //rotation
    private float rotationSpeed = 60;
    /// <summary>
    /// Overwritten from the linked slot whenever rotation starts, and its sign flips at each end of
    /// the sweep.
    /// </summary>
    [Header("default = 1, none = 0, other dir = -1")]
    [SerializeField]
    private float rotationDir = 1;
    [SerializeField]
    private float rotaionAngle = 180;

    // attack
    private const string    bulletNameFormat = "bulletFrom_{0}";
    /// <summary>
    /// Built once per attack run from the item's delays and reused on every pass of the attack
    /// loop.
    /// </summary>
    private WaitForSeconds waitForNextAttack;
    private WaitForSeconds waitForNextBullet;
    
    #endregion

    #region public methods

    public ItemType GetEquipableType()
    {
        return data.itemType;
    }
    /// <summary>
    /// Shows one renderer per sprite in the data and hides the rest. For example, 3 renderers with
    /// 2 sprites leaves index 2 hidden. The data must not have more sprites than renderers, or
    /// InitSortingOrder indexes past the array.
    /// </summary>
    public void InitItem()
    {
        for (int i = 0; i < spriteRenderes.Length; i++)
        {
            spriteRenderes[i].gameObject.SetActive(i < GetCountOfSprites());
        }

        InitSortingOrder();

        name = data.itemName;
    }

    public void InitSortingOrder()
    {
        int nowOrder = 0;
        for (int i = 0; i < GetCountOfSprites(); i++)
        {
            spriteRenderes[i].sprite = GetItemSpriteByIndex(i);

            if (GetEquipableType().Equals(ItemType.MainGun))
            {
                // Main guns start at order 12 and other items at 9, and each further sprite goes 2
                // higher, plus the slot's order. For example, a main gun's second sprite on a slot
                // with order 100 gets 12 + 2 + 100 = 114.
                nowOrder = 12 + (i * 2);
            }
            else
            {
                nowOrder = 9 + (i * 2);
            }

            if (linkedSlot != null)
            {
                nowOrder += linkedSlot.sortingOrder;
            }

            spriteRenderes[i].sortingOrder = nowOrder;
        }
    }
    #endregion

    #region Flow
    /// <summary>
    /// Caches the Transform in the field that hides Component.transform. SetLinkedSlot, the
    /// rotation code and CreateBullet read this field, so Awake must have run before them.
    /// </summary>
    private void Awake()
    {
        transform = GetComponent<Transform>();
    }
    
    private void Start()
    {
        // Running routines are stopped before fresh ones start, so repeated IngameStart events
        // don't stack attack or rotation loops. Listeners exist only after Start, so an
        // IngameStart posted earlier is not seen.
        EventManager.Instance.AddListener(GameEvent.IngameStart, new EventData(gameObject, delegate (Component poster)
        {
            StopAllCoroutines();
            StartCoroutine(IeStartAttack());
            StartCoroutine(IeStartRotation());
            SetSrSortingLayerId(0);
            TotalDamageFromCurrentGame = 0;
        }));
        EventManager.Instance.AddListener(GameEvent.IngameEnd, new EventData(gameObject, delegate (Component poster) 
        {
            StopAllCoroutines();
            ResetRotation();
            GunDamageCalculator.Instance.PushGunDmgList(GetItemData(), TotalDamageFromCurrentGame);
        }));
        EventManager.Instance.AddListener(GameEvent.IngameFail, new EventData(gameObject, delegate (Component poster) 
        {
            StopAllCoroutines();
            ResetRotation();
        }));
    }

    #endregion

    #region Color
    /// <summary>
    /// Only renderers backed by a sprite change. The default alpha of 0 makes them invisible.
    /// </summary>
    public void SetSrAlpa(float alpa = 0f)
    {
        for (int i = 0; i < GetCountOfSprites(); i++)
        {
            Color newColor = spriteRenderes[i].color;
            newColor.a = alpa;
            spriteRenderes[i].color = newColor;
        }

    }

    public void SetSrSortingLayerId(int sortingID)
    {
        for (int i = 0; i < GetCountOfSprites(); i++)
        {
            spriteRenderes[i].sortingLayerID = sortingID;
        }
    }

    /// <summary>
    /// Parents the item under the slot and zeroes its local position and rotation, so it sits
    /// exactly at the slot's origin.
    /// </summary>
    public void SetLinkedSlot(TankSlot slot)
    {
        linkedSlot = slot;
        transform.SetParent(slot.transform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    #endregion

    #region BringItem

    void OnMouseDown()
    {
        UnequipItemProcess();

    }
    /// <summary>
    /// Returns without effect while a game runs, while the shop, lottery, rank or planet panel is
    /// open, or when the item has no slot. Only PlanetManager is null-checked.
    /// </summary>
    public void UnequipItemProcess()
    {
        if (TankManager.Instance.IsPlayingGame)
            return;

        if (ShopManager.Instance.IsShopActive)
            return;

        if (LotteryManager.Instance.IsLotteryPanelOn)
            return;

        if (RankGroupManager.Instance.IsRankPanelOn)
            return;

        if (PlanetManager.Instance && PlanetManager.Instance.IsPlanetPanelOn)
            return;

        if (null == linkedSlot)
            return;

        // StartDrag must run before UnequipItem, because it passes linkedSlot to the dragging item
        // and UnequipItem then sets that field to null.
        StopAllCoroutines();
        StartDrag();
        UnequipItem();
    }

    private void StartDrag()
    {
        ObjectPoolManager.Instance.draggingItemPool.PopObject().GetComponent<DraggingItem>().StartDrag(data, linkedSlot);
    }

    private void UnequipItem()
    {
        linkedSlot.UnEquipItem(true);
        linkedSlot = null;
    }

    #endregion

    #region BulletShootRoutin

    private IEnumerator IeStartAttack()
    {
        DataWeaponItem itemData = GetItemData();
        // A negative shootDelay fires one bullet from every shoot position once and ends the
        // routine.
        if (itemData.shootDelay < 0)
        {
            for (int i = 0; i < GetItemData().shootPos.Length; i++)
            {
                CreateBullet(i);
            }
            yield break;
        }


        waitForNextAttack = new WaitForSeconds(itemData.shootDelay);
        waitForNextBullet = new WaitForSeconds(itemData.shootDelayBtwMultiBullet);

        // Each cycle waits shootDelay, then fires the positions in order with
        // shootDelayBtwMultiBullet after every bullet, including the last. For example, delay 1,
        // gap 0.1 and 3 positions make a 1.3-second cycle.
        while (gameObject.activeInHierarchy)
        {
            yield return waitForNextAttack;
            for (int i = 0; i < itemData.shootPos.Length; i++)
            {
                CreateBullet(i);
                yield return waitForNextBullet; // 다음총알 나가는것.
            }
        }


    }
    /// <summary>
    /// default 1, 0 => none, other dir > -1
    /// </summary>
    private void SetRotationDirection(float rotationDir = 1,float rotaionAngle = 180)
    {
        this.rotationDir = rotationDir;
        this.rotaionAngle = rotaionAngle;        

    }

    private IEnumerator IeStartRotation()
    {
        if (linkedSlot == null)
            yield break;

        // The slot's direction and angle are copied even for items that don't rotate. Only a main
        // gun with a nonzero direction goes on to move.
        SetRotationDirection(linkedSlot.linkedItemRotationDir, linkedSlot.linkedRotaionAngleAmount);


        if (GetItemData().itemType.Equals(ItemType.MainGun) == false)
            yield break;

        if (rotationDir == 0)
            yield break;

        // Starting the counter at half the angle makes the first leg half length. With angle 180
        // the gun turns 90 degrees, reverses, then sweeps full 180-degree legs centred on where it
        // began. A reversal frame does not rotate.
        float amount = rotaionAngle * 0.5f;
     
        while (gameObject.activeInHierarchy)
        {
            yield return null;
           
            // An angle of 360 or more spins continuously at 60 degrees per second times the
            // direction, with no reversal.
            if(rotaionAngle >= 360)
            {
                transform.Rotate(Vector3.forward * rotationSpeed * rotationDir * Time.deltaTime);
            }
            else if(amount > rotaionAngle)
            {
                rotationDir = -rotationDir;
                amount = 0;               
            }
            else
            {
                transform.Rotate(Vector3.forward * rotationSpeed * rotationDir * Time.deltaTime);
                amount += rotationSpeed * Time.deltaTime;
            }

        }
    }

    private void ResetRotation()
    {
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// Takes a bullet from the pool chosen by the contained bullet's index. It moves the shared
    /// shoot-point transform to the indexed position and fires along that point's aimed up axis
    /// when every position has a matching direction. Otherwise the bullet flies along the item's
    /// own up axis.
    /// </summary>
    private void CreateBullet(int index)
    {
        DataWeaponItem itemdata = GetItemData();
        DataBullet bulletData = itemdata.containBullet.GetBulletData();
        BaseBullet bullet = ObjectPoolManager.Instance.bulletGroup.pools[bulletData.bulletIndex].PopObject().GetComponent<BaseBullet>();
        bullet.linkedItem = this;
        shootPosTrs.localPosition = itemdata.shootPos[index];

        if(itemdata.shootDir.Length == itemdata.shootPos.Length)
        {
            shootPosTrs.localRotation = Quaternion.Euler(itemdata.shootDir[index]);
            bullet.ShootTo(shootPosTrs.up, shootPosTrs.position);
            bullet.SetBulletScale(itemdata.bulletScale);
        }
        else
        {
            bullet.ShootTo(transform.up, shootPosTrs.position);
            bullet.SetBulletScale(itemdata.bulletScale);
        }
    }

    #endregion

    #region Attack
    private Coroutine simulationAttackCor;
    /// <summary>
    /// Any previous simulation routine is stopped first, so true restarts the simulation and false
    /// just stops it.
    /// </summary>
    public void SetSimulationAttak(bool isSimulationAttack)
    {
        if (null != simulationAttackCor) StopCoroutine(simulationAttackCor);

        if (isSimulationAttack == false)
            return;
        
        simulationAttackCor = StartCoroutine(IeStartAttack());
    }
    #endregion

    public override void SetItemData(DataWeaponItem data)
    {
        base.SetItemData(data);
        InitItem();
    }
}
