/*
 * A tank slot that accepts dragged weapon items matching its ItemType. Drag events brighten or dim
 * its guide sprite and switch its guide collider on and off. Trigger contact with a matching
 * DraggingItem swaps out the current item and equips the new one, and exit reverts it. EquipItem
 * and UnEquipItem keep the slot's item, its data, the item's linked-slot list and the saved
 * weaponIndex entry for the current tank in step, and post matching events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TankSlot : MonoBehaviour
{
    /// <summary>
    /// Position of this slot in the current tank's saved weaponIndex array.
    /// </summary>
    public int index;
    [SerializeField] protected ItemType slotType;

    [Space]
    public EquipableItem item;


    [HideInInspector] public EquipableItem currentItem;
    public DataWeaponItem equipedItemData;

    [SerializeField] protected SpriteRenderer sr;

    [SerializeField] protected SpriteRenderer guideSr;
    [SerializeField] protected Collider2D guideCol;

    public int sortingOrder;

    protected DraggingItem currentDraggingItemFromMe;

    public ItemType SlotType => slotType;

    /// <summary>
    /// Editor-only fill of missing references: the guide renderer is expected on the first child,
    /// and its collider on the same object.
    /// </summary>
    private void OnValidate()
    {
        if(sr == null)
        {
            sr = GetComponent<SpriteRenderer>();
        }

        if(guideSr == null)
        {
            guideSr = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }

        if (guideCol == null)
            guideCol = guideSr.GetComponent<Collider2D>();
    }
    protected virtual void Start()
    {
        // Every slot listens for the same drag event, and each checks whether the posted item's
        // type matches its own.
        EventManager.Instance.AddListener(ConstValue.EventCode.DragOnTankSlot, new EventData(gameObject, (Component poster) =>
        {
            EventListenDragItemOn(poster);
            isDragging = true;
        }));
        // Dims the guide to 0.35 only if it is currently shown, and restores full opacity on the
        // current item.
        EventManager.Instance.AddListener(ConstValue.EventCode.DragOffTankSlot, new EventData(gameObject, (Component poster) =>
        {
            if(GetGuideSrAlpha() > 0)
            {
                SetGuideSrAlpa(0.35f);
            }
            if(item != null)
            {
                item.SetSrAlpa(1f);
            }
        }));

        // Resets the drag state, hides the guide and returns the item to sorting layer 0. The
        // guide collider is turned off after 0.2 seconds.
        EventManager.Instance.AddListener(ConstValue.EventCode.DragEnd, new EventData(gameObject, (Component poster) =>
        {
            isDragging = false;
            pastEquipedItem = null;
            SetGuideSrAlpa(0);
            if (item != null)
            {
                item.SetSrAlpa(1f);
                item.SetSrSortingLayerId(0);
            }


            FunctionInSecond(() => {SetColliderOnOff(false); }, 0.2f);
        }));

        SetGuideSrAlpa();
        if (item != null)
            item.SetSrAlpa(1);

        // Format "{0}{2}_{1}" puts the sibling index before the type, so the slot at sibling index
        // 3 is named "TankSlot3_" followed by its slot type.
        name = string.Format(tankSlotNameFormat,tankSlotName,slotType, transform.GetSiblingIndex());
    }

    bool isDragging;

    const string tankSlotNameFormat = "{0}{2}_{1}";
    const string tankSlotName = "TankSlot";

    #region Setting
    Coroutine delayFunctionCor;
    private void OnMouseDown()
    {
        if (item != null)
            item.UnequipItemProcess();
    }
    DataWeaponItem pastEquipedItem;
    /// <summary>
    /// A matching item shows the guide fully, cancels any pending collider-off callback and enables
    /// the collider. A non-matching item instead dims the current item to 0.35. The poster must
    /// carry a DraggingItem.
    /// </summary>
    private void EventListenDragItemOn(Component poster)
    {
        if (poster == null)
            return;
        if (poster.GetComponent<DraggingItem>().GetItemData().itemType.Equals(slotType))
        {
            SetGuideSrAlpa(1f);
            if (delayFunctionCor != null)
                StopCoroutine(delayFunctionCor);
            SetColliderOnOff(true);
        }
        else
        {
            if (item != null)
                item.SetSrAlpa(0.35f);
        }
    }
    private void SetGuideSrAlpa(float alpa = 0)
    {
        var guideColor = Color.white;

        guideColor.a = alpa;

        guideSr.color = guideColor;
    }
    private float GetGuideSrAlpha()
    {
        return guideSr.color.a;
    }
    private void SetColliderOnOff(bool isOn)
    {
        guideCol.enabled = isOn;
    }

    #endregion

    /// <summary>
    /// Only one delayed callback is pending at a time: a new call, or a matching drag-on, cancels
    /// the previous one.
    /// </summary>
    private void FunctionInSecond(UnityAction callback, float delay)
    {
        if(delayFunctionCor != null)
            StopCoroutine(delayFunctionCor);

        delayFunctionCor = StartCoroutine(IeFunctionInSecond(callback, delay));
    }
    IEnumerator IeFunctionInSecond(UnityAction callback, float delay)
    {
        yield return new WaitForSeconds(delay);
        callback();

        delayFunctionCor = null;
    }
    #region Weapone Manage
    /// <summary>
    /// Items that are not DraggingItems, already in a slot, of the wrong type or without data are
    /// ignored. An item dragged from this slot is only remembered. Otherwise the current item is
    /// kept as pastEquipedItem and unequipped, and the new one is equipped and saved.
    /// </summary>
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        var draggingItem = collision.GetComponent<DraggingItem>();

        if (draggingItem == null)
            return;

        if (draggingItem.IsAlreadyInSlot)
            return;
        if (draggingItem.draggedFrom == this)
        {
            currentDraggingItemFromMe = draggingItem;
            return;
        }

        var itemData = draggingItem.GetItemData();

        if (itemData == null)
            return;

        if (!itemData.itemType.Equals(slotType))
        {
            return;
        }

        if(equipedItemData != null)
        {
            pastEquipedItem = equipedItemData;
            UnEquipItem(true);
        }

        draggingItem.EquipItem();

        EquipItem(itemData,true);
    }

    /// <summary>
    /// If the item came from this slot and its linked slots no longer include this one, only its
    /// draggedFrom is cleared. Otherwise the drag is undone: the item goes back, this slot empties,
    /// any item replaced on enter is restored, and the result is saved.
    /// </summary>
    protected virtual void OnTriggerExit2D(Collider2D other)
    {
        var draggingItem = other.GetComponent<DraggingItem>();
        if (draggingItem == null)
        {
            return;
        }

        var itemData = draggingItem.GetItemData();

        if (itemData == null)
        {
            return;
        }

        if (!itemData.itemType.Equals(slotType))
        {
            return;
        }

        if (currentDraggingItemFromMe != null)
        {
            var linkedSlots = draggingItem.GetItemData().GetCurrentLinkedSlot();

            if (linkedSlots != null)
                if(!linkedSlots.Contains(this))
                {
                    currentDraggingItemFromMe.draggedFrom = null;
                    return;
                }
        }

        draggingItem.GetBackItem();
        
        UnEquipItem();
        if(pastEquipedItem != null)
        {
            EquipItem(pastEquipedItem);
            item.SetSrSortingLayerId(0);
        }

        PlayerDataSaveManager.Instance.Save();
    }
    /// <summary>
    /// The guide is brightened only if it is already showing. While a drag is in progress the item
    /// is moved to a separate sorting layer id. The slot and the item are linked both ways, and
    /// weaponIndex[index] for the current tank records itemData.itemIndex.
    /// </summary>
    public virtual void EquipItem(DataWeaponItem itemData,bool isSave = false)
    {
        equipedItemData = itemData;
        item = EquipableItemManager.Instance.GetEquipableItem(itemData);



        if(GetGuideSrAlpha() > 0)
        {
            SetGuideSrAlpa(1f);
        }
        item.SetSrAlpa(1);

        if(isDragging)
            item.SetSrSortingLayerId(908802359);

        item.GetItemData().AddLinkedSlot(this);
        currentItem = item;
        currentItem.SetLinkedSlot(this);


        item.InitSortingOrder();

        transform.SetAsLastSibling();

        AudioManager.Instance.PlaySfxByIndex(15);
        PlayerDataSaveManager.Instance.PlayerData.slotDatas[TankManager.Instance.currentUsedTankIndex].weaponIndex[index] = itemData.itemIndex;
        EventManager.Instance.EventPost(ConstValue.EventCode.EquipItem, this);

        if(isSave)
            PlayerDataSaveManager.Instance.Save();
    }
    /// <summary>
    /// Does nothing on an empty slot. Otherwise the item is unlinked, detached and returned to the
    /// pool, and weaponIndex[index] is set to -1. During a drag the guide and collider are
    /// re-enabled so the slot can accept another item.
    /// </summary>
    public virtual void UnEquipItem(bool isSave = false)
    {
        if (item == null)
            return;

        item.GetItemData().RemoveLinkedSlot(this);

        item.transform.SetParent(null,true);
        item.Push();
        item = null;
        equipedItemData = null;
        sr.sprite = null;

        PlayerDataSaveManager.Instance.PlayerData.slotDatas[TankManager.Instance.currentUsedTankIndex].weaponIndex[index] = -1;

        EventManager.Instance.EventPost(ConstValue.EventCode.UnEquipItem, this);
        if (isDragging)
        {
            SetColliderOnOff(true);
            SetGuideSrAlpa(1);
        }

        if(isSave)
            PlayerDataSaveManager.Instance.Save();
    }

    #endregion

    public float linkedItemRotationDir = 1;
    public float linkedRotaionAngleAmount = 360;

}
