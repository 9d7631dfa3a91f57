/*
 * A pooled object wrapping one DataWeaponItem. Every getter reads straight from it, so data must
 * be set before any getter is called. EquipableItem overrides SetItemData to re-initialize its
 * visuals.
 */
using UnityEngine;

[System.Serializable]
public class Item : PoolableObject
{
    #region Sprite

    [SerializeField]
    protected DataWeaponItem data;
    public Sprite GetItemSpriteByIndex(int index = 0)
    {
        return data.itemSprites[index];
    }

    public int GetCountOfSprites()
    {
        return data.itemSprites.Length;
    }

    #endregion

    #region Data

    public DataWeaponItem GetItemData()
    {
        return data;
    }

    public int GetItemIndex()
    {
        return data.itemIndex;
    }

    public string GetItemName()
    {
        return data.itemName;
    }

    public virtual void SetItemData(DataWeaponItem data)
    {
        this.data = data;
    }
    #endregion
}
