/*
 * Weapon-item asset that adds a set of items, a total price and a level-up count.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Data/CashItem")]
public class DataCash : DataWeaponItem
{
    [Header("------CashItem Set-------")]
    [Space(20)]
    public DataWeaponItem[] sellingItems;
    public int totalPrice = 1000;
    public int levelUpCount = 5;
}
