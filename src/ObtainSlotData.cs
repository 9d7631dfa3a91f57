/*
 * Identifies a weapon slot on a tank and resolves its mounted weapon from the save data.
 */
using UnityEngine;

[System.Serializable]
public class ObtainSlotData
{
    public int tankIndex;
    public int slotIndex;
    public ItemType slotType;

    public int mountingWeaponIndex
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.slotDatas[tankIndex].weaponIndex[slotIndex];
        }
    }

    public DataWeaponItem itemData
    {
        get
        {
            // -1 marks an empty slot, which gives null instead of a weapon lookup.
            if (mountingWeaponIndex == -1)
            {
                return null;
            }
            return PlayerDataSaveManager.Instance.GetWeapon(slotType, mountingWeaponIndex);
        }
    }
}
