/*
 * Info row that shows the name and sprite of the rank reached by the best score, as found by
 * RankGroupManager.
 */
using UnityEngine;

public class RankInfo : InfoList
{
    protected override string GetValueString()
    {
        return RankGroupManager.Instance.GetRankDataForBestScore().rankName;
    }
    public override void UpdateValue()
    {
        var rankData = RankGroupManager.Instance.GetRankDataForBestScore();
        Init(titleText.text, rankData.rankName, rankData.Sprite);
    }
}
