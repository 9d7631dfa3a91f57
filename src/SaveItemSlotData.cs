/*
 * Serializable record of what one slot on one tank holds: tank index, slot index, slot type and
 * the index of the item in that slot. The -1 field default is always replaced by the value the
 * constructor receives. GetHashCode XORs all four fields, with the enum as an int.
 */
using System;

[Serializable]
public class SaveItemSlotData
{
    public int tankIndex;
    public int slotIndex;
    public ItemType slotType;
    public int itemInSlotIndex = -1;

    public override int GetHashCode()
    {
        return tankIndex ^ slotIndex ^ (int)slotType ^ itemInSlotIndex;
    }

    public SaveItemSlotData(int tankIndex, int slotIndex, ItemType slotType, int itemInSlotIndex)
    {
        SetItemSlotData(tankIndex, slotIndex, slotType, itemInSlotIndex);
    }

    /// <summary>
    /// 세이브 화면으로 아이템 슬롯 상태 추가.
    /// </summary>
    /// <param name="tankIndex"></param>
    /// <param name="slotIndex"></param>
    /// <param name="slotType"></param>
    /// <param name="itemInSlotIndex"></param>
    public void SetItemSlotData(int tankIndex, int slotIndex, ItemType slotType, int itemInSlotIndex)
    {
        this.tankIndex = tankIndex;
        this.slotIndex = slotIndex;
        this.slotType = slotType;
        this.itemInSlotIndex = itemInSlotIndex;
    }
}
