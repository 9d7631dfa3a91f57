/*
 * Weapon item asset whose level and obtain count live in the player's save data, looked up by item
 * type and index. Buy and upgrade prices are read from arrays indexed by that saved count and
 * level, and power grows geometrically with level. Buying spends currency, then RewardProcess adds
 * a weapon button, raises the obtain count and saves. Upgrading spends coin, raises the level and
 * saves. Slot links are kept per tank in memory, and they give the use count that decides whether
 * another copy can be equipped.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Data/WeaponItem")]
public class DataWeaponItem : DataItem
{
    public int upgradeType;
    /// <summary>
    /// Levels run from 0 up to this value, and IsMaxLevel turns true once the saved level reaches
    /// it.
    /// </summary>
    public int itemMaxLevel = 20;
    public int defaultValue = 10;
    public BaseBullet containBullet;

    public float shootDelayBtwMultiBullet;
    public Vector3[] shootPos;
    public Vector3[] shootDir;

    public float bulletScale = 1.0f;
    public float shootDelay = 0.8f;

    #region 아이템 레벨 업
    /// <summary>
    /// One price per level: entry n is what UpgradeProcess spends while the item is at level n.
    /// SetNeedCoinForUpgrade fills it, or it is set on the asset.
    /// </summary>
    public int[] needCoinForUpgradeArray;

    /// <summary>
    /// Item types other than the four listed give level 0, and itemIndex must be a valid index into
    /// the matching save list.
    /// </summary>
    public int itemLevel
    {
        get
        {
            int level = 0;
            switch (itemType)
            {
                case ItemType.Tank:
                    level = PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentLevel;
                    break;
                case ItemType.Drone:
                    level = PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentLevel;
                    break;
                case ItemType.MainGun:
                    level = PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentLevel;
                    break;
                case ItemType.SubGun:
                    level = PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentLevel;
                    break;
            }

            return level;
        }
    }

    public override int needCoinForBuy
    {
        get
        {
            if (needCoinForBuyArray != null && needCoinForBuyArray.Length != 0 && !IsSoldOut)
            {
                // Indexed by how many copies are already owned, so the first purchase uses entry 0
                // and each later purchase the next entry. Once the item is sold out the price
                // reads 0.
                return needCoinForBuyArray[currentObtainCount];
            }
            return 0;
        }
    }

    public override int needDiaForBuy
    {
        get
        {
            if (needDiaForBuyArray != null && needDiaForBuyArray.Length != 0 && !IsSoldOut)
            {
                // Same indexing as the coin price: entry k is the Dia price when k copies are
                // owned.
                return needDiaForBuyArray[currentObtainCount];
            }
            return 0;
        }
    }

    public override int currentObtainCount
    {
        get
        {
            int count = 0;
            switch (itemType)
            {
                case ItemType.Tank:
                    count = PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentObtainCount;
                    break;
                case ItemType.Drone:
                    count = PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentObtainCount;
                    break;
                case ItemType.MainGun:
                    count = PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentObtainCount;
                    break;
                case ItemType.SubGun:
                    count = PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentObtainCount;
                    break;
            }

            return count;
        }
    }

    public int needCoinForUpgrade
    {
        get
        {
            // The max-level guard keeps itemLevel below itemMaxLevel, so the array needs
            // itemMaxLevel entries. At max level the cost reads 0.
            if (needCoinForUpgradeArray != null && needCoinForUpgradeArray.Length != 0 && !IsMaxLevel)
            {
                return needCoinForUpgradeArray[itemLevel];
            }
            return 0;
        }
    }

    /// <summary>
    /// Builds maxLevel prices starting at needCoin. Each entry is the previous one times
    /// ItemUpgradePriceUpRate, truncated to an int and clamped to 0..99999999. With a rate of 1.5
    /// and needCoin 100, the entries start 100, 150, 225, 337.
    /// </summary>
    public void SetNeedCoinForUpgrade(int needCoin, int maxLevel)
    {
        needCoinForUpgradeArray = new int[maxLevel];

        int resultCoin = needCoin;

        for (int i = 0; i < needCoinForUpgradeArray.Length; i++)
        {
            needCoinForUpgradeArray[i] = resultCoin;
            resultCoin = Mathf.Clamp(((int)(resultCoin * ConstValue.ItemUpgradePriceUpRate)), 0, 99999999);
        }
    }

    /// <summary>
    /// Read fresh on each access, so every slot-link call below works on whichever tank is current
    /// at that moment.
    /// </summary>
    protected int TankIndex
    {
        get
        {
            return TankManager.Instance.currentUsedTankIndex;
        }
    }
    
    /// <summary>
    /// Number of slots this item fills on the current tank, or 0 when no list exists for that tank
    /// yet.
    /// </summary>
    public virtual int UsingAmount
    {
        get
        {
            if (!linkedSlotsDic.ContainsKey(TankIndex))
            {
                return 0;
            }
            return linkedSlotsDic[TankIndex].Count;
        }
    }
    
    public virtual bool IsEquipalbeRightNow
    {
        get
        {
            // Example: with two copies obtained and both linked to slots on the current tank, 2 <
            // 2 fails, so the item cannot be equipped again.
            return isHave && UsingAmount < currentObtainCount;
        }
    }

    #region 연결 슬롯 가져오기
    /// <summary>
    /// Slot lists are keyed by tank index, so the same item can be linked to different slots on
    /// different tanks.
    /// </summary>
    public Dictionary<int, List<TankSlot>> linkedSlotsDic = new Dictionary<int, List<TankSlot>>();

    public void AddLinkedSlot(TankSlot slot)
    {
        if (!linkedSlotsDic.ContainsKey(TankIndex))
        {
            linkedSlotsDic.Add(TankIndex, new List<TankSlot>());
        }

        // A slot is linked at most once, so repeated adds do not raise UsingAmount.
        if (linkedSlotsDic[TankIndex].Contains(slot))
        {
            return;
        }

        linkedSlotsDic[TankIndex].Add(slot);
    }

    public void RemoveLinkedSlot(TankSlot slot)
    {
        // Removing from a tank with no list, or removing a slot that is not linked, does nothing.
        if (!linkedSlotsDic.ContainsKey(TankIndex))
        {
            return;
        }

        if (!linkedSlotsDic[TankIndex].Contains(slot))
        {
            return;
        }

        linkedSlotsDic[TankIndex].Remove(slot);
    }

    public List<TankSlot> GetCurrentLinkedSlot()
    {
        // Returns null rather than an empty list when the current tank has no entry. Otherwise it
        // returns the stored list itself, so changes made to it change the links.
        if (!linkedSlotsDic.ContainsKey(TankIndex))
        {
            return null;
        }
        return linkedSlotsDic[TankIndex];
    }
    #endregion 연결 슬롯 가져오기

    public bool IsMaxLevel
    {
        get
        {
            return itemLevel >= itemMaxLevel;
        }
    }

    public bool IsSoldOut
    {
        get
        {
            return currentObtainCount >= maxObtainCount;
        }
    }

    #region 파워, 데미지 관련
    public virtual int GetCurrentPower()
    {
        return GetPowerByLevel(itemLevel);
    }

    public int GetPowerByLevel(int level)
    {
        // Floored after scaling: with defaultValue 10 and a rate of 1.1, level 1 gives 11 and
        // level 2 gives 12 (12.1 floored).
        return Mathf.FloorToInt(defaultValue * Mathf.Pow(ConstValue.WeaponUpgradePowerRate, level));
    }

    public virtual int GetNextLevelPower()
    {
        // Capped at itemMaxLevel, so at max level this equals the current power.
        int nextLevel = Mathf.Min(itemMaxLevel, itemLevel + 1);
        return GetPowerByLevel(nextLevel);
    }
    #endregion


	#region SHOP RELATED
    public override bool CanBuy()
    {
        // Only coin and Dia purchases are checked against a balance; every other buy type reports
        // false.
        switch (buyType)
        {
            case BuyType.Coin:
                return TankManager.Instance.Coin >= needCoinForBuy;
            case BuyType.Dia:
                return TankManager.Instance.Dia >= needDiaForBuy;
            default:
                return false;
        }
    }

    public bool CanUpgrade()
    {
        return TankManager.Instance.Coin >= needCoinForUpgrade;
    }

    /// <summary>
    /// The coin is spent before the level goes up, and the save is written once the level has
    /// gone up.
    /// </summary>
    public bool UpgradeProcess()
    {
        if (CanUpgrade())
        {
            TankManager.Instance.SpendCoin(needCoinForUpgrade);
            levelUp();
            PlayerDataSaveManager.Instance.Save();
            return true;
        }
        else
        {
            // Upgrades are only paid in coin, so the failure message is always the coin one.
            AlertManager.Instance.MsgAlert(ConstValue.notEnoughCoinMsg);
        }

        return false;
    }

    /// <summary>
    /// Increments the saved level for the four item types; other types are left unchanged. Nothing
    /// is saved here, so callers save afterwards, as UpgradeProcess does.
    /// </summary>
    void levelUp()
    {
        switch (itemType)
        {
            case ItemType.Tank:
                PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentLevel++;
                break;
            case ItemType.Drone:
                PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentLevel++;
                break;
            case ItemType.MainGun:
                PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentLevel++;
                break;
            case ItemType.SubGun:
                PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentLevel++;
                break;
        }
    }

    public override void RewardProcess()
    {
        // The weapon button is created before the saved obtain count rises, and the whole save is
        // written last.
        WeaponBtnManager.Instance.CreateWeaponBtnAndSort(this);
        switch (itemType)
        {
            case ItemType.Tank:
                PlayerDataSaveManager.Instance.PlayerData.tankDatas[itemIndex].currentObtainCount++;
                break;
            case ItemType.Drone:
                PlayerDataSaveManager.Instance.PlayerData.droneDatas[itemIndex].currentObtainCount++;
                break;
            case ItemType.MainGun:
                PlayerDataSaveManager.Instance.PlayerData.mainGunDatas[itemIndex].currentObtainCount++;
                break;
            case ItemType.SubGun:
                PlayerDataSaveManager.Instance.PlayerData.subGunDatas[itemIndex].currentObtainCount++;
                break;
        }
        PlayerDataSaveManager.Instance.Save();
    }

    public override bool BuyProcess()
    {
        if (CanBuy())
        {
            switch (buyType)
            {
                case BuyType.Coin:
                    // The price is read now, before RewardProcess raises the obtain count and so
                    // moves the price to the next entry.
                    TankManager.Instance.SpendCoin(needCoinForBuy);
                    break;
                case BuyType.Dia:
                    TankManager.Instance.SpendDia(needDiaForBuy);
                    break;
                case BuyType.Quest:
                    break;
                case BuyType.Lottery:
                    break;
                case BuyType.Ads:
                    break;
                case BuyType.Cash:
                    break;
            }
            RewardProcess();
            return true;
        }
        else
        {
            // Any buy type other than Coin gets the Dia message.
            string msg = string.Empty;
            if (buyType == BuyType.Coin)
            {
                msg = ConstValue.notEnoughCoinMsg;
            }
            else
            {
                msg = ConstValue.notEnoughDiaMsg;
            }

            AlertManager.Instance.MsgAlert(msg);
        }

        return false;
    }

    /// <summary>
    /// Ads items sort first, then by grade. Within the same grade, coin items come before other buy
    /// types, other buy types go in their order, and the same buy type is ordered by needValue.
    /// </summary>
    public override int Compare(DataItem item)
    {
        if(buyType == BuyType.Ads && item.buyType != BuyType.Ads)
        {
            return -1;
        }
        if(item.buyType == BuyType.Ads && buyType != BuyType.Ads)
        {
            return 1;
        }
        if (grade.CompareTo(item.grade) == 0)
        {
            if (buyType.Equals(item.buyType))
            {
                return needValue.CompareTo(item.needValue);
            }
            if (buyType.Equals(BuyType.Coin))
            {
                return -1;
            }
            // Example: same grade, this item Dia and the other Lottery. Neither is Coin, so their
            // enum order decides.
            return item.buyType.Equals(BuyType.Coin) ? 1 : buyType.CompareTo(item.buyType);
        }

        return grade.CompareTo(item.grade);
    }

    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        hash ^= itemMaxLevel;
        hash ^= defaultValue;
        hash ^= shootDelay.GetHashCode();
        hash ^= bulletScale.GetHashCode();
        hash ^= shootDelay.GetHashCode();

        if(needCoinForUpgradeArray != null)
        {
            for(int i=0;i< needCoinForUpgradeArray.Length; i++)
            {
                hash ^= needCoinForUpgradeArray[i];
            }
        }

        return hash;
    }
    #endregion
    #endregion
}
