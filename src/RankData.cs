/*
 * Defines rank tiers as assets. Each RankData has a score goal, a sprite and a reward item, and it
 * reads and writes its claimed flag at its own index in the saved player data. RankDataGroup walks
 * its list and stops at the first tier whose goal is above the score. That gives the last tier
 * reached only when goals rise along the list, and it gives null when the score is below the first
 * goal.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(menuName = "Data/RankData")]
public class RankData : ScriptableObject
{
    public int index;
    public Sprite Sprite;
    public int needScore;
    public DataItem rewardItem;
    /// <summary>
    /// Localized from the rankList table with the key rank followed by the index, so index 3 reads
    /// rank3.
    /// </summary>
    public string rankName { get { return AlsaVo.Language.Instance.Get("rankList", string.Format("rank{0}", index)); } }
    public bool IsPlayerGetReward { get { return PlayerDataSaveManager.Instance.PlayerData.rankQuestRewardHasGotten[index]; } set { PlayerDataSaveManager.Instance.PlayerData.rankQuestRewardHasGotten[index] = value; } }
    /// <summary>
    /// Claimable once the best score meets the goal and the reward has not yet been taken.
    /// </summary>
    public bool IsAbleToGet { get { return ScoreCalculator.Instance.BestScore >= needScore && !IsPlayerGetReward; } }
}

[System.Serializable]
[CreateAssetMenu(menuName = "Data/RankDataGroup")]
public class RankDataGroup : ScriptableObject
{
    public List<RankData> rankDatas;

    public RankData GetRankDataByIndex(int index)
    {
        if (rankDatas.Count <= index)
        {
            return null;
        }
        return rankDatas[index];
    }

    public RankData GetFitRankByScore(int score)
    {
        RankData result = null;

        for (int i = 0; i < rankDatas.Count; i++)
        {
            if (rankDatas[i].needScore > score)
            {
                break;
            }
            result = rankDatas[i];
        }
        return result;
    }

}
