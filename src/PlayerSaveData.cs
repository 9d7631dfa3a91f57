/*
 * Holds the player's saved state: currencies, scores and counters, roulette times, per-item
 * ownership and level, per-tank slot contents and rank reward flags. Selected counters and both
 * roulette times are written through setters that keep a shadow hash of each value. If the field
 * no longer matches its shadow, the setter shows a warning, resyncs the shadow and discards the
 * new value. GetHashCode folds most saved state into one XOR value, and ToString returns the JSON
 * form from JsonUtility. PlayerSlotData stores one tank's slot contents as a list of weapon
 * indexes.
 */
using AlsaVo;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlayerSlotData
{
    /// <summary>
    /// Adds one -1 entry per slot, so a tank with 3 slots starts as [-1, -1, -1].
    /// </summary>
    public PlayerSlotData(int length)
    {
        for (int i = 0; i < length; i++)
        {
            weaponIndex.Add(-1);
        }
    }

    public List<int> weaponIndex = new List<int>();

    public override int GetHashCode()
    {
        // XORs a fixed seed with every entry, so order does not matter and equal pairs cancel: [3,
        // 3] and [-1, -1] both give the seed.
        int hash = 33423423;
        if (weaponIndex != null)
        {
            for (int i = 0; i < weaponIndex.Count; i++)
            {
                hash ^= weaponIndex[i];
            }
        }
        return hash;
    }
}

[Serializable]
public class PlayerSaveData
{
    public override string ToString()
    {
        return JsonUtility.ToJson(this);
    }

    public override int GetHashCode()
    {
        // The sum of both file times is cast to int, which in an unchecked context keeps only its
        // low 32 bits.
        int hash = (int)(nextRouletteAdsTime + nextRouletteTime);
        // IsCoinDouble, IsCleanAds, tutorialIndex, currentUsedTankIndex, topRate and playCount are
        // not folded in, so changing them leaves this value unchanged.
        hash ^= coin ^ dia ^ bestScore ^ zombieKillCount ^ bestPlanetIndex ^ adsShowCount ^ lotteryTryCount ^ bestStageIndex;
        if (rankQuestRewardHasGotten != null)
        {
            for (int i = 0; i < rankQuestRewardHasGotten.Count; i++)
            {   
                // Each flag XORs in one of two constants, so the result depends only on whether
                // the counts of true and false entries are odd or even, not on which entries they
                // are.
                hash ^= rankQuestRewardHasGotten[i] ? 1543 : 34543;
            }
        }
        if (tankDatas != null)
        {
            for (int i = 0; i < tankDatas.Count; i++)
            {
                hash ^= tankDatas[i].GetHashCode();
            }
        }
        if (slotDatas != null)
        {
            for (int i = 0; i < slotDatas.Count; i++)
            {
                hash ^= slotDatas[i].GetHashCode();
            }
        }
        if (droneDatas != null)
        {
            for (int i = 0; i < droneDatas.Count; i++)
            {
                hash ^= droneDatas[i].GetHashCode();
            }
        }
        if (subGunDatas != null)
        {
            for (int i = 0; i < subGunDatas.Count; i++)
            {
                hash ^= subGunDatas[i].GetHashCode();
            }
        }
        if (mainGunDatas != null)
        {
            for (int i = 0; i < mainGunDatas.Count; i++)
            {
                hash ^= mainGunDatas[i].GetHashCode();
            }
        }

        return hash;
    }

    const string warningTitle = "WARNING";
    const string warningDesc = "Memory modulation has been detacted.";
    const int hashKey = 1230280554;
    void ShowMemoryModulationDetacted()
    {
        // Shows the warning through CommonError; the calling setter then discards the attempted
        // write.
        CommonError.Instance.Show(warningTitle, warningDesc);
    }

    /// <summary>
    /// Stored as file-time ticks taken from DateTime.Now, so a new object's roulette times default
    /// to the moment it is created. The properties convert back to local time.
    /// </summary>
    [SerializeField] long nextRouletteTime = DateTime.Now.ToFileTime();
    [SerializeField] long nextRouletteAdsTime = DateTime.Now.ToFileTime();

    [SerializeField] int coin;
    [SerializeField] int dia;
    [SerializeField] int bestScore;
    [SerializeField] int zombieKillCount;

    [SerializeField] int bestPlanetIndex;
    [SerializeField] int adsShowCount;

    [SerializeField] int lotteryTryCount;
    [SerializeField] int bestStageIndex;

    public bool IsCoinDouble;
    public bool IsCleanAds;

    public DateTime NextRouletteTime
    {
        get { return DateTime.FromFileTime(nextRouletteTime); }
        set
        {
            // Same guard as Coin; the long-typed shadow holds the 32-bit hash of the ticks XORed
            // with hashKey.
            if (nextRouletteTimeHash.HasValue)
            {
                long hash = nextRouletteTime.GetHashCode() ^ hashKey;
                if (nextRouletteTimeHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    nextRouletteTimeHash = nextRouletteTime.GetHashCode() ^ hashKey;
                    return;
                }
            }

            // The new DateTime is converted to file-time ticks before the shadow is recomputed
            // from the stored field.
            nextRouletteTime = value.ToFileTime();

            nextRouletteTimeHash = nextRouletteTime.GetHashCode() ^ hashKey;
        }
    }

    public DateTime NextRouletteAdsTime
    {
        get { return DateTime.FromFileTime(nextRouletteAdsTime); }
        set
        {
            if (nextRouletteAdsTimeHash.HasValue)
            {
                long hash = nextRouletteAdsTime.GetHashCode() ^ hashKey;
                if (nextRouletteAdsTimeHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    nextRouletteAdsTimeHash = nextRouletteAdsTime.GetHashCode() ^ hashKey;
                    return;
                }
            }

            nextRouletteAdsTime = value.ToFileTime();

            nextRouletteAdsTimeHash = nextRouletteAdsTime.GetHashCode() ^ hashKey;
        }
    }

    public List<SaveItemData> tankDatas = new List<SaveItemData>();
    public List<SaveItemData> mainGunDatas = new List<SaveItemData>();
    public List<SaveItemData> subGunDatas = new List<SaveItemData>();
    public List<SaveItemData> droneDatas = new List<SaveItemData>();
    public List<PlayerSlotData> slotDatas = new List<PlayerSlotData>();
    public int tutorialIndex;

    public int currentUsedTankIndex;

    public float topRate = 1f;
    public int playCount;

    public List<bool> rankQuestRewardHasGotten = new List<bool>();

    /// <summary>
    /// Builds one entry per definition in each category, with count 0 and level 0.
    /// </summary>
    public PlayerSaveData(List<DataTankAsItem> tankAsItems, List<DataWeaponItem> mainGunItems, List<DataWeaponItem> subGunItems, List<DataWeaponItem> droneItems, List<RankData> rankDatas)
    {
        for (int i = 0; i < tankAsItems.Count; i++)
        {
            tankDatas.Add(new SaveItemData(i, ItemType.Tank, 0, 0));
            // slotDatas is filled in step with tankDatas, so both lists share tank indexes.
            slotDatas.Add(new PlayerSlotData(tankAsItems[i].slotDatas.Length));
        }

        for (int i = 0; i < mainGunItems.Count; i++)
        {
            mainGunDatas.Add(new SaveItemData(i, ItemType.MainGun, 0, 0));
        }
        for (int i = 0; i < subGunItems.Count; i++)
        {
            subGunDatas.Add(new SaveItemData(i, ItemType.SubGun, 0, 0));
        }
        for (int i = 0; i < droneItems.Count; i++)
        {
            droneDatas.Add(new SaveItemData(i, ItemType.Drone, 0, 0));
        }

        for (int i = 0; i < rankDatas.Count; i++)
        {
            // Only the first rank reward starts marked as taken.
            rankQuestRewardHasGotten.Add(i == 0);
        }

        // Tank 0 and main gun 0 start owned. This needs at least one tank and one main gun
        // definition, or the index throws.
        tankDatas[0].currentObtainCount = 1;
        mainGunDatas[0].currentObtainCount = 1;
    }

    public int Coin 
    { 
        get
        {
            return coin;
        }
        set
        {
            // For an int, GetHashCode returns the value itself, so the shadow is coin XOR hashKey.
            // Example: setting Coin = 100 stores 100 and its shadow. If coin later becomes 999 by
            // any path other than this setter, the next assignment finds 999 ^ hashKey differs
            // from the shadow, warns, resyncs to 999 and drops the assigned value. The assignment
            // after that succeeds.
            if (coinHash.HasValue)
            {
                var hash = coin.GetHashCode() ^ hashKey;
                if (coinHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    coinHash = coin.GetHashCode() ^ hashKey;
                    return;
                }
            }

            coin = value;

            coinHash = coin.GetHashCode() ^ hashKey;
        }
    }

    public int Dia
    {
        get
        {
            return dia;
        }
        set
        {
            // Same guard as Coin.
            if (diaHash.HasValue)
            {
                var hash = dia.GetHashCode() ^ hashKey;
                if (diaHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    diaHash = dia.GetHashCode() ^ hashKey;
                    return;
                }
            }

            dia = value;

            diaHash = dia.GetHashCode() ^ hashKey;
        }
    }

    public int BestScore
    {
        get
        {
            return bestScore;
        }
        set
        {
            // Same guard as Coin.
            if (bestScoreHash.HasValue)
            {
                var hash = bestScore.GetHashCode() ^ hashKey;
                if (bestScoreHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    bestScoreHash = bestScore.GetHashCode() ^ hashKey;
                    return;
                }
            }

            bestScore = value;

            bestScoreHash = bestScore.GetHashCode() ^ hashKey;
        }
    }

    public int ZombieKillCount
    {
        get
        {
            return zombieKillCount;
        }
        set
        {
            // Same guard as Coin.
            if (zombieKillCountHash.HasValue)
            {
                var hash = zombieKillCount.GetHashCode() ^ hashKey;
                if (zombieKillCountHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    zombieKillCountHash = zombieKillCount.GetHashCode() ^ hashKey;
                    return;
                }
            }

            zombieKillCount = value;

            zombieKillCountHash = zombieKillCount.GetHashCode() ^ hashKey;
        }
    }

    /// <summary>
    /// These shadows have no [SerializeField], so ToString's JSON omits them and a newly
    /// constructed object has them all null. The first write to each guarded property therefore
    /// skips the check and just records a shadow.
    /// </summary>
    int? coinHash;
    int? diaHash;
    int? zombieKillCountHash;
    int? bestScoreHash;

    long? nextRouletteTimeHash;
    long? nextRouletteAdsTimeHash;

    int? bestPlanetIndexHash;
    int? adsShowCountHash;
    int? lotteryTryCountHash;
    int? bestStageIndexHash;

    public int BestPlanetIndex
    {
        get
        {
            return bestPlanetIndex;
        }
        set
        {
            // Same guard as Coin.
            if (bestPlanetIndexHash.HasValue)
            {
                var hash = bestPlanetIndex.GetHashCode() ^ hashKey;
                if (bestPlanetIndexHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    bestPlanetIndexHash = bestPlanetIndex.GetHashCode() ^ hashKey;
                    return;
                }
            }

            bestPlanetIndex = value;

            bestPlanetIndexHash = bestPlanetIndex.GetHashCode() ^ hashKey;
        }
    }

    public int AdsShowCount
    {
        get
        {
            return adsShowCount;
        }
        set
        {
            // Same guard as Coin.
            if (adsShowCountHash.HasValue)
            {
                var hash = adsShowCount.GetHashCode() ^ hashKey;
                if (adsShowCountHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    adsShowCountHash = adsShowCount.GetHashCode() ^ hashKey;
                    return;
                }
            }

            adsShowCount = value;

            adsShowCountHash = adsShowCount.GetHashCode() ^ hashKey;
        }
    }

    public int LotteryTryCount
    {
        get
        {
            return lotteryTryCount;
        }
        set
        {
            // Same guard as Coin.
            if (lotteryTryCountHash.HasValue)
            {
                var hash = lotteryTryCount.GetHashCode() ^ hashKey;
                if (lotteryTryCountHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    lotteryTryCountHash = lotteryTryCount.GetHashCode() ^ hashKey;
                    return;
                }
            }

            lotteryTryCount = value;

            lotteryTryCountHash = lotteryTryCount.GetHashCode() ^ hashKey;
        }
    }

    public int BestStageIndex
    {
        get
        {
            return bestStageIndex;
        }
        set
        {
            // Same guard as Coin; OtherButtonManager reads the stage index through another
            // manager, not through this object.
            if (bestStageIndexHash.HasValue)
            {
                var hash = bestStageIndex.GetHashCode() ^ hashKey;
                if (bestStageIndexHash != hash)
                {
                    ShowMemoryModulationDetacted();
                    bestStageIndexHash = bestStageIndex.GetHashCode() ^ hashKey;
                    return;
                }
            }

            bestStageIndex = value;

            bestStageIndexHash = bestStageIndex.GetHashCode() ^ hashKey;
        }
    }

}
