/*
 * Lets the player press on an inventory button and, after a delay, drag a pooled DraggingItem copy
 * of its weapon. Start subscribes to unequip events to clear the in-use mark and to the next-drag
 * event to re-enable scrolling. Init must run before the drag or mark methods, because they read
 * itemData. A drag locks the surrounding ScrollRect and, if the list is scrolled past its ends,
 * eases it back in range. The pooled DraggingItem ends the drag by posting ReadyDragNextChance,
 * which turns scrolling back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 
public class DraggableItemBtn : MonoBehaviour
{
    [SerializeField]  ScrollRect scrollRect;
    [SerializeField]  RectTransform rootContet;
    [SerializeField]  Item item;
    [SerializeField]  DataWeaponItem itemData;

    [SerializeField]
    Image[] itemImgs;

    [Space]
    [SerializeField]  GameObject highlitedObj;

    //로비의 버튼이 아닐경우 연결하지 않으며, 만약 연결한 경우 다른 버튼에서 옮긴 경우 다른 버튼의 인벤포지션도 업데이트 합니다.
    public WeaponBtn linkedBtn;

    GameObject usingMark;
    GameObject notBuyMark;
    GameObject unequipableMark;

    bool isUsing;

    /// <summary>
    /// Setting this also shows or hides the in-use mark, when that mark object exists.
    /// </summary>
    public bool IsUsing
    {
        get
        {
            return isUsing;
        }
        private set
        {
            isUsing = value;

            if (usingMark != null)
                usingMark.SetActive(isUsing);
        }
    }

    void Start()
    {
        // When no ScrollRect is assigned, the nearest parent one is used and its content becomes
        // rootContet; a parent ScrollRect must then exist.
        if (scrollRect == null)
        {
            scrollRect = GetComponentInParent<ScrollRect>();
            rootContet = scrollRect.content;
        }
        if (item == null)
        {
            item = GetComponentInChildren<Item>();
        }

        // An unequip posted by a TankSlot clears the mark only when the slot's current item
        // matches this button's item index and type. Posters without a TankSlot are ignored.
        EventData data = new EventData(gameObject, (poster) =>
        {
            TankSlot tankSlot = poster.GetComponent<TankSlot>();
            if (tankSlot == null)
                return;

            EventListenItemUnEquip(tankSlot.currentItem);
        });
        EventManager.Instance.AddListener(ConstValue.EventCode.UnEquipItem, data);
        // Scrolling is disabled while dragging and comes back only when the drag object posts this
        // event from its EndDrag.
        EventManager.Instance.AddListener(EVENT_TYPE.ReadyDragNextChance, new EventData(gameObject, (Poster) =>
        {
            scrollRect.enabled = true;
        }));
    }

    /// <summary>
    /// Each image slot with an index below the item's sprite count is shown and given that sprite;
    /// the rest are hidden. itemImgs must hold at least as many images as the item has sprites.
    /// Example: 2 sprites and 4 images show images 0 and 1 and hide 2 and 3.
    /// </summary>
    public void Init(DataWeaponItem data)
    {
        itemData = data;
        item.SetItemData(itemData);

        for (int i = 0; i < itemImgs.Length; ++i)
        {
            itemImgs[i].gameObject.SetActive(i < item.GetCountOfSprites());
        }
        for (int i = 0; i < item.GetCountOfSprites(); ++i)
        {
            itemImgs[i].sprite = item.GetItemSpriteByIndex(i);
        }
    }

    public void UpdateHaveMark()
    {
        // The not-bought mark shows when the item data says it is not owned.
        bool isHave = itemData.isHave;
        if (notBuyMark != null)
            notBuyMark.SetActive(!isHave);
    }

    public void UnEquipableMark()
    {
        // Tank items are marked as not equipable from here.
        bool unEquipable = itemData.itemType.Equals(ItemType.Tank);
        if (unequipableMark != null)
            unequipableMark.SetActive(unEquipable);
    }


    #region 드래그

    /// <summary>
    /// No drag starts once every obtained copy is in use; for example, UsingAmount 2 with
    /// currentObtainCount 2 returns at once.
    /// </summary>
    public void OnPointDownForStartDragInSec(float delay = 0)
    {
        if (itemData.UsingAmount >= itemData.currentObtainCount)
        {
            return;
        }

        isStillDrable = false;
        isPointDown = true;
        isPassedDragDelay = false;

        StartCoroutine(IeStartDragAfterDelay(delay));
    }

    bool isPassedDragDelay;
    bool isPointDown = false;
    bool isStillDrable = false;

    /// <summary>
    /// True only while a DraggingItem has been popped for this button and is still active; after
    /// EndDrag pushes it back to the pool it reads false.
    /// </summary>
    public bool IsDrag
    {
        get
        {
            if (currentDragItem == null)
                return false;
            else
                return currentDragItem.gameObject.activeInHierarchy;
        }
    }

    DraggingItem currentDragItem;

    IEnumerator IeStartDragAfterDelay(float delay = 0.1f)
    {
        // Only items that are EquipableItem can be dragged; any other Item ends the coroutine with
        // no drag and leaves scrolling enabled.
        yield return new WaitForSeconds(delay);
        EquipableItem equipableItem;

        if (!GetItem(item, out equipableItem))
        {
            yield break;
        }

        currentDragItem = ObjectPoolManager.Instance.draggingItemPool.PopObject().GetComponent<DraggingItem>();

        currentDragItem.StartDrag(itemData, this);
        // Scrolling is frozen so the finger moves the dragged item and not the list.
        scrollRect.enabled = false;

        bool isNeedScreenPosChange = false;
        Vector2 lerpPos = Vector2.zero;
        // The content is out of range if x is above 0 (pulled right past its start) or below minus
        // its width. The matching edge becomes the target: 0 or -width.
        if (rootContet.anchoredPosition.x > 0)
        {
            isNeedScreenPosChange = true;
            lerpPos = Vector2.zero;
        }
        else if (rootContet.anchoredPosition.x < -rootContet.rect.width)
        {
            isNeedScreenPosChange = true;
            lerpPos = new Vector2(-rootContet.rect.width, 0);
        }

        if (isNeedScreenPosChange)
        {
            float nowTime = 0;
            float lertTime = 0.5f;
            while (nowTime < lertTime)
            {
                // Lerp starts from the current position each frame and t grows toward 1, so the
                // list eases in fast and then slows. Example: from x=120 toward 0, t=0.1 moves it
                // to 108. It snaps exactly to the target after 0.5 seconds.
                rootContet.anchoredPosition = Vector2.Lerp(rootContet.anchoredPosition, lerpPos, nowTime / lertTime);

                nowTime += Time.deltaTime;
                yield return null;
            }
            rootContet.anchoredPosition = lerpPos;
        }
    }
    #endregion

    /// <summary>
    /// Releasing the button ends the drag only if the drag item is still active.
    /// </summary>
    public void OnPointUp()
    {
        if (IsDrag)
        {
            currentDragItem.EndDrag();
        }
    }

    /// <summary>
    /// Gives back the item cast to EquipableItem when it is one; otherwise null and false.
    /// </summary>
    bool GetItem(Item item, out EquipableItem equipItem)
    {
        if (item is EquipableItem)
        {
            equipItem = item as EquipableItem;
            return true;
        }
        equipItem = null;
        return false;
    }

    void EventListenItemEquip(EquipableItem _item)
    {
        if (_item == null)
        {
            return;
        }
        DataWeaponItem data = _item.GetItemData();

        if (data.itemIndex.Equals(itemData.itemIndex) && data.itemType.Equals(itemData.itemType))
        {
            IsUsing = true;
        }
    }

    void EventListenItemUnEquip(EquipableItem _item)
    {
        if (_item == null)
        {
            return;
        }
        DataWeaponItem data = _item.GetItemData();

        if (data.itemIndex.Equals(itemData.itemIndex) && data.itemType.Equals(itemData.itemType))
        {
            IsUsing = false;
        }
    }

    public void UpdateUsingUI(bool isUsing)
    {
        IsUsing = isUsing;
    }
}
