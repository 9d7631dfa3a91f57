/*
 * Tank asset built on the weapon item. Its power is its hit points, which grow geometrically with
 * the saved level and are rounded to the nearest integer. It counts as one item in use only while
 * it is the active tank.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName ="Data/TankItem")]
public class DataTankAsItem : DataWeaponItem 
{
    public DataWeaponItem[] hiddenItems;
    [Space]
    public int linkedSlotGroupIndex;
    public Sprite tireSprite;
    public Vector3[] skidMarkPositions;
    [Space(20)]
    public ObtainSlotData[] slotDatas;

    public override int UsingAmount
    {
        get
        {
            if(TankIndex != linkedSlotGroupIndex)
            {
                return 0;
            }
            return 1;
        }
    }

    public int GetTankHpByLevel(int level)
    {
        // Example: defaultValue 10 at level 0 gives 10 HP, and each level multiplies by
        // tankUpgradeHpAmount before the final rounding.
        return Mathf.RoundToInt(defaultValue * Mathf.Pow(ConstValue.tankUpgradeHpAmount, level));
    }

    public int GetTankHp()
    {
        return GetTankHpByLevel(itemLevel);
    }

    public override int GetNextLevelPower()
    {
        int nextLevel = Mathf.Min(itemMaxLevel, itemLevel + 1);
        return GetTankHpByLevel(nextLevel);
    }

    public override int GetCurrentPower()
    {
        return GetTankHp();
    }

    [Space]
    public float tankSpeed = 1f;
    [Space]
    public Vector2 colOffset = Vector2.zero;
    public Vector2 colSize = new Vector2(0.52f, 0.581f);
}
