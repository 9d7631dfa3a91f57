/*
 * Serializable record of one item's saved state: its definition index, type, obtained count and
 * level, all set through SetItemData. GetHashCode XORs the four fields, with the enum as its int
 * value, into the value PlayerSaveData folds into its own hash.
 */
using System;

[Serializable]
public class SaveItemData
{
    public int index;
    public ItemType itemType;
    public int currentObtainCount;
    public int currentLevel;

    public override int GetHashCode()
    {
        return index ^ currentObtainCount ^ (int)itemType ^ currentLevel;
    }

    public SaveItemData(int index, ItemType itemType, int currentObtainCount, int currentLevel)
    {
        SetItemData(index, itemType, currentObtainCount, currentLevel);
    }

    /// <summary>
    /// 세이브 화면으로 아이템 상태 추가.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="itemType"></param>
    /// <param name="currentObtainCount"></param>
    public void SetItemData(int index, ItemType itemType, int currentObtainCount, int currentLevel)
    {
        this.index = index;
        this.itemType = itemType;
        this.currentObtainCount = currentObtainCount;
        this.currentLevel = currentLevel;
    }
}
