/// <summary>
/// Holds a coin balance and moves coins between balances. CheckCoinAndPay deducts a target's price
/// only when IsAbleToBuy passes, and TakeCoin drains another DataCoin completely into this one.
/// </summary>
[System.Serializable]
public class DataCoin
{
    public long defaultCoin = 500;
    public long currentCoin = 500;

    public void InitCoin(long coin)
    {
        currentCoin = coin;
    }

    public bool CheckCoinAndPay(DataCoin target, bool isTargetUseDefaultCoin = false)
    {
        bool isPaid = false;
        if (IsAbleToBuy(target, isTargetUseDefaultCoin))
        {
            isPaid = true;
            // The price is the target's defaultCoin when the flag is set, otherwise its current
            // coin. For example, balance 500 and price 300 leaves 200, while price 600 returns
            // false and changes nothing. The target is never credited.
            currentCoin -= isTargetUseDefaultCoin ? target.defaultCoin : target.currentCoin;
        }
        return isPaid;
    }

    public void TakeCoin(DataCoin tradeData)
    {
        currentCoin += tradeData.TakeAllCoin();
    }

    public long TakeAllCoin()
    {
        long takenCoin = currentCoin;
        currentCoin = 0;
        return takenCoin;
    }

    public bool IsAbleToBuy(DataCoin target, bool isUseDefaultCoin)
    {
        if (currentCoin >= (isUseDefaultCoin ? target.defaultCoin : target.currentCoin))
        {
            return true;
        }
        return false;
    }
}
