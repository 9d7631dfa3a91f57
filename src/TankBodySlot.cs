/*
 * Accepts a dragged tank item outside a game: it checks that the object carries item data of the
 * tank type, equips it and sets it as TankManager's tank data, then plays a sound, posts
 * TankLoaded and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankBodySlot : TankSlot {

    protected override void Start()
    {
        base.Start();
        slotType = ItemType.Tank;
    }
    
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (TankManager.Instance.isOnGame)
        {
            return;
        }

        DraggingItem dragItem = collision.GetComponent<DraggingItem>();
        if (dragItem == null) { return; }
        DataWeaponItem equipItem = dragItem.GetItemData();
        if (equipItem == null) { return; }
        if (!equipItem.itemType.Equals(slotType)) { return; }
        dragItem.EquipItem();

        // The as cast yields null for an item that is not a DataTankAsItem.
        TankManager.Instance.TankData = equipItem as DataTankAsItem;
        dragItem.EndDrag();
        AudioManager.Instance.PlaySfxByIndex(15);
        //레이어 처리
        EventManager.Instance.EventPost(GameEvent.TankLoaded, this);

        PlayerDataSaveManager.Instance.Save();
    }
    protected override void OnTriggerExit2D(Collider2D other)
    {
    }

}
