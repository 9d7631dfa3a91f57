/*
 * Pooled object that follows the pointer while a weapon is being dragged onto tank slots.
 * StartDrag fills text and sprites from the item data, posts drag-start and equip-state events,
 * and starts a coroutine that moves it under the pointer each frame. Releasing the left mouse
 * button ends that loop, and EndDrag posts the end, not-equip and next-drag events, clears its
 * data and returns it to its pool. While dragging, EquipItem and GetBackItem switch it between
 * sitting in a slot (text and sprites cleared) and being carried again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DraggingItem : PoolableObject
{
    /// <summary>
    /// Offset in world units, so the item sits slightly above the pointer or finger and is not
    /// hidden by it.
    /// </summary>
    Vector2 fingerOffset = new Vector2(0, 0.2f);

    [SerializeField]  Text infoText;
    [SerializeField] DataWeaponItem itemData;
    [SerializeField]  SpriteRenderer[] itemSrs;

    bool isDragging = false;

    public bool IsAlreadyInSlot = false;
    public Component draggedFrom;

    public void SetItemData(DataWeaponItem data)
    {
        itemData = data;
    }

    void InitItem(DataWeaponItem data)
    {
        SetItemData(data);
        infoText.gameObject.SetActive(true);
        infoText.text = data.itemName;

        // Each sprite renderer with an index below the item's sprite count gets that sprite and is
        // shown; the rest are hidden.
        for (int i = 0; i < itemSrs.Length; ++i)
        {
            itemSrs[i].gameObject.SetActive(i < itemData.itemSprites.Length);
            if (i < itemData.itemSprites.Length)
            {
                itemSrs[i].sprite = itemData.itemSprites[i];
            }
        }
    }

    public void StartDrag(DataWeaponItem data, Component dragFrom)
    {
        EventManager.Instance.EventPost(EVENT_TYPE.StartDrag, this);

        isDragging = true;
        IsAlreadyInSlot = false;
        draggedFrom = dragFrom;
        InitItem(data);
        // A coroutine left over from an earlier use of this pooled object is stopped first, so
        // only one follow loop runs.
        StopAllCoroutines();
        StartCoroutine(IeStartDrag());

        EventManager.Instance.EventPost(EVENT_TYPE.ChangeTankToEquipState, this);
    }

    void Update()
    {
        // A left button release anywhere ends the drag: the follow coroutine sees the flag on its
        // next frame and calls EndDrag.
        if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
        }
    }

    IEnumerator IeStartDrag()
    {
        while (isDragging)
        {
            // The pointer's screen position is turned into world space with the camera
            // controller's camera; z is forced to 0 so the item stays on the 2D plane.
            Vector3 pos = CameraController.Instance.targetCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(pos.x + fingerOffset.x, pos.y + fingerOffset.y, 0);
            yield return null;
        }

        EndDrag();
    }

    public void EndDrag()
    {
        EventManager.Instance.EventPost(EVENT_TYPE.EndDrag, this);

        EventManager.Instance.EventPost(EVENT_TYPE.ChangeTankToNotEquipState, this);
        EventManager.Instance.EventPost(EVENT_TYPE.ReadyDragNextChance, this);

        // The data is cleared and the object returned through Push, so it must have been created
        // by its pool.
        StopAllCoroutines();

        itemData = null;
        draggedFrom = null;

        Push();
    }

    public DataWeaponItem GetItemData()
    {
        return itemData;
    }


    /// <summary>
    /// Marks the item as placed in a slot: the label is hidden and all sprites are cleared, and the
    /// tank leaves its equip-ready state.
    /// </summary>
    public void EquipItem()
    {
        infoText.gameObject.SetActive(false);
        EventManager.Instance.EventPost(EVENT_TYPE.ChangeTankToNotEquipState, this);

        IsAlreadyInSlot = true;

        for (int i = 0; i < itemSrs.Length; ++i)
        {
            itemSrs[i].sprite = null;
        }
    }

    public void GetBackItem()
    {
        // Works only during an active drag. It shows the label and sprites again so the item is
        // carried once more.
        if (!isDragging)
            return;

        infoText.gameObject.SetActive(true);
        EventManager.Instance.EventPost(EVENT_TYPE.ChangeTankToEquipState, this);
        IsAlreadyInSlot = false;

        for (int i = 0; i < itemData.itemSprites.Length && i < itemSrs.Length; ++i)
        {
            itemSrs[i].sprite = itemData.itemSprites[i];
        }
    }
}
