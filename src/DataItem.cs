/*
 * Describes one shop or reward item as a ScriptableObject asset: its keys, type, way of purchase,
 * prices and reward amount. Names are looked up in the AlsaVo Language tables, and the asset can
 * be written to JSON or overwritten from JSON through JsonUtility. BuyProcess checks CanBuy, then
 * spends coin or dia through TankManager or starts an ad or an in-app purchase, and hands the item
 * to ShopManager through RewardProcess. Subclasses may override the counts, prices, buy check, buy
 * step and reward step.
 */
using AlsaVo;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Data/Item")]
public class DataItem : ScriptableObject
{
    public string itemKey = "itemKey";
    public string itemNameKey = "itemName";
    public string itemInfoKey = "itemName";
    /// <summary>
    /// Looked up in the TankItem table by itemNameKey each time it is read.
    /// </summary>
    public string itemName { get { return Language.Instance.Get("TankItem", itemNameKey); } }
    public string itemInfoString { get { return Language.Instance.Get("TankItemInfo", itemNameKey); } }
    public int itemIndex;
    public ItemType itemType;
    public BuyType buyType;
    /// <summary>
    /// Lottery and Quest items, and any other buy type, are not sold in the shop.
    /// </summary>
    public bool IsSellInShop { get { return (buyType == BuyType.Coin || buyType == BuyType.Dia || buyType == BuyType.Cash || buyType == BuyType.Ads); } }

    public int addGoodValue;

    public string GetJsonString()
    {
        return JsonUtility.ToJson(this);
    }

    /// <summary>
    /// XORs a fixed seed with the reward amount, every coin and dia price, the lottery count, the
    /// type, the buy type and the grade. Keys, index and sprites take no part. Because XOR cancels,
    /// two equal prices in one array leave the hash as if neither were there.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = 23843235;
        hashCode = hashCode ^ addGoodValue;
        if (needCoinForBuyArray != null)
        {
            for (int i = 0; i < needCoinForBuyArray.Length; i++)
            {

                hashCode = hashCode ^ needCoinForBuyArray[i];
            }
        }
        if (needDiaForBuyArray != null)
        {
            for (int i = 0; i < needDiaForBuyArray.Length; i++)
            {

                hashCode = hashCode ^ needDiaForBuyArray[i];
            }
        }
        hashCode = hashCode ^ lotteryCount;
        hashCode = hashCode ^ itemType.GetHashCode();
        hashCode = hashCode ^ buyType.GetHashCode();
        hashCode = hashCode ^ grade.GetHashCode();
        return hashCode;
    }

    public Sprite[] itemSprites;

    /// <summary>
    /// Base items always count as obtained once, so isHave is true unless a subclass overrides
    /// this.
    /// </summary>
    public virtual int currentObtainCount { get { return 1; } }
    public bool isHave { get { return currentObtainCount > 0; } }
    /// <summary>
    /// Counts lottery draws plus one per listed price; for example, lotteryCount 2 with three coin
    /// prices and no dia prices gives 5.
    /// </summary>
    public int maxObtainCount
    {
        get
        {
            int max = 0;
            max += lotteryCount;
            if (needCoinForBuyArray != null)
            {
                max += needCoinForBuyArray.Length;
            }
            if (needDiaForBuyArray != null)
            {
                max += needDiaForBuyArray.Length;
            }
            return max;
        }
    }

    public int[] needCoinForBuyArray;
    public int[] needDiaForBuyArray;
    public int lotteryCount;
    public int grade;

    /// <summary>
    /// Uses the first entry of the array, or 0 when the array is null or empty.
    /// </summary>
    public virtual int needCoinForBuy
    {
        get
        {
            return (needCoinForBuyArray != null && needCoinForBuyArray.Length != 0) ? needCoinForBuyArray[0] : 0;
        }
    }
    public virtual int needDiaForBuy
    {
        get
        {
            return (needDiaForBuyArray != null && needDiaForBuyArray.Length != 0) ? needDiaForBuyArray[0] : 0;
        }
    }

    /// <summary>
    /// Price in the item's own currency. Any other buy type gets a fixed value, which CanBuy never
    /// compares.
    /// </summary>
    public virtual int needValue
    {
        get
        {
            if (buyType == BuyType.Coin)
            {
                return needCoinForBuy;
            }
            else if (buyType == BuyType.Dia)
            {
                return needDiaForBuy;
            }
            return 111;
        }
    }

    /// <summary>
    /// Fields present in the JSON replace the asset's values in place, and fields absent from it
    /// keep their current values.
    /// </summary>
    public void OverWriteByJsonStr(string jsonStr)
    {
        JsonUtility.FromJsonOverwrite(jsonStr, this);
    }

    public bool IsGoodsItem
    {
        get
        {
            return (itemType.Equals(ItemType.Coin) ||
                itemType.Equals(ItemType.Cash) ||
                itemType.Equals(ItemType.Treasure) ||
                itemType.Equals(ItemType.Ads) ||
                itemType.Equals(ItemType.Dia));
        }
    }


    /// <summary>
    /// Only coin and dia purchases depend on the balance. Ads, Cash, Lottery and Quest always pass,
    /// and any other buy type fails.
    /// </summary>
    public virtual bool CanBuy()
    {
        switch (buyType)
        {
            case BuyType.Coin:
                {
                    return TankManager.Instance.Coin >= needValue;
                }
            case BuyType.Dia:
                {
                    return TankManager.Instance.Dia >= needValue;
                }
            case BuyType.Ads: return true;
            case BuyType.Cash: return true;
            case BuyType.Lottery: return true;
            case BuyType.Quest: return true;
            default: return false;
        }
    }


    /// <summary>
    /// Returns true once the purchase has started, although ad and cash purchases complete later in
    /// callbacks. Lottery and Quest pass CanBuy, do nothing in the switch and still return true.
    /// </summary>
    public virtual bool BuyProcess()
    {
        if (CanBuy())
        {
            switch (buyType)
            {
                case BuyType.Coin:
                    {
                        // The currency is spent before the reward is granted.
                        TankManager.Instance.SpendCoin(needValue);
                        RewardProcess();
                    }
                    break;
                case BuyType.Dia:
                    {
                        TankManager.Instance.SpendDia(needValue);
                        RewardProcess();
                    }
                    break;
                case BuyType.Ads:
                    {
                        // The reward alert and RewardProcess run only inside the callback passed
                        // to RvShow.
                        AlsavoMopubManager.Instance.RvShow(() =>
                        {
                            AlertManager.Instance.RewardAlert(ConstValue.adsRewardMsg, this);
                            RewardProcess();
                        });
                    }
                    break;
                case BuyType.Cash:
                    {
                        // The purchase goes to IAPManager by itemKey, and no reward is granted
                        // here.
                        IAPManager.Instance.BuyProductID(itemKey);
                    }
                    break;
            }
            return true;
        }
        else
        {
            // Failure shows a message for the coin, dia and ads buy types; other types fail
            // silently.
            switch (buyType)
            {
                case BuyType.Coin:
                    AlertManager.Instance.MsgAlert(ConstValue.notEnoughCoinMsg); break;
                case BuyType.Dia:
                    AlertManager.Instance.MsgAlert(ConstValue.notEnoughDiaMsg); break;
                case BuyType.Ads:
                    AlertManager.Instance.MsgAlert(ConstValue.noMoreAdsMsg); break;
            }
        }
        return false;
    }

    /// <summary>
    /// The base reward adds this item to ShopManager, and overrides replace what a reward does.
    /// </summary>
    public virtual void RewardProcess()
    {
        ShopManager.Instance.AddDataItem(this);
    }

    /// <summary>
    /// Ad items sort first. Then items sort by grade, with coin items first within the same grade,
    /// other buy types in their order, and then by amount. Two ad items compare as any other two.
    /// </summary>
    public virtual int Compare(DataItem item)
    {
        if (buyType == BuyType.Ads && item.buyType != BuyType.Ads) return -1;
        if (item.buyType == BuyType.Ads && buyType != BuyType.Ads) return 1;

        if (grade.CompareTo(item.grade) == 0)
        {
            if (buyType.Equals(item.buyType))
            {
                // With the same grade and buy type, the smaller addGoodValue sorts first.
                return addGoodValue.CompareTo(item.addGoodValue);
            }
            else
            {
                if (buyType.Equals(BuyType.Coin))
                {
                    return -1;
                }
                else
                {
                    // When neither side is coin, the declared enum order of the two buy types
                    // decides.
                    return item.buyType.Equals(BuyType.Coin) ? 1 : buyType.CompareTo(item.buyType);
                }
            }
        }
        return grade.CompareTo(item.grade);
    }
}
