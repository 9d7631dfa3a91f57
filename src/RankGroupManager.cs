/*
 * Scene-wide manager of the rank screen that holds the RankDataGroup, one RankList row per tier,
 * and the canvas that shows them. Once saved data is loaded, and again whenever a rank reward is
 * claimed, UpdateRankDatas gives each row its tier and the tier before it, and hides rows beyond
 * the tier count. It also finds the tier for ScoreCalculator's best score, reads a row's gauge
 * fill, counts claimable rewards and builds a string from the tier goals.
 */
using AlsaVo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RankGroupManager : MonoBehaviour
{
    private static RankGroupManager instance;

    [SerializeField]
    private Canvas rootCanvas;

    public static RankGroupManager Instance { get { return instance; } }

    public InfoListGroup infoListGroup;
    public RankDataGroup rankDataGroup;
    public List<RankList> rankLists;

    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }

    IEnumerator Start()
    {
        EventManager.Instance.AddListener(UnityEventType.EVENT_RANK_REWARD_GET, new EventData(gameObject, arg0 => { UpdateRankDatas(); }));
        // Rows are first filled only after PlayerDataSaveManager reports everything loaded, since
        // each row reads claimed flags from the saved data.
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);
        UpdateRankDatas();
    }


    /// <summary>
    /// Copies claimed flags by position. Entries missing from the list become false, and tier 0 is
    /// always marked claimed.
    /// </summary>
    public void SetPlayerGetRewardData(List<bool> IsPlayerAlreadyGetReward)
    {
        var rankDatas = rankDataGroup.rankDatas;
        for (int i = 0; i < rankDatas.Count; i++)
        {

            rankDatas[i].IsPlayerGetReward = IsPlayerAlreadyGetReward.Count > i ? IsPlayerAlreadyGetReward[i] : false;
            if (i == 0)
            {
                rankDatas[i].IsPlayerGetReward = true;
            }
        }
    }

    public void UpdateRankDatas()
    {
        var rankDatas = rankDataGroup.rankDatas;
        for (int i = 0; i < rankLists.Count; i++)
        {

            if (i >= rankDatas.Count)
            {
                rankLists[i].gameObject.SetActive(false);
                continue;
            }
            // The first row passes tier 0 as both its own tier and its previous tier.
            rankLists[i].UpdateRankListWithData(rankDatas[i], rankDatas[i > 0 ? i - 1 : 0]);
        }
    }

    public void OnClickBackBtn()
    {
        SetActiveRankPanel(false);
    }

    public void SetActiveRankPanel(bool isActive)
    {
        // Visibility is only the canvas's enabled flag, which IsRankPanelOn reads back; opening
        // the panel also refreshes infoListGroup.
        rootCanvas.enabled = isActive;
        if (isActive)
        {
            infoListGroup.UpdateUI();
        }
    }
    public bool IsRankPanelOn { get { return rootCanvas.enabled; } }

    public RankData GetRankDataByIndex(int index)
    {
        if (rankDataGroup.rankDatas.Count <= index || index < 0)
        {
            return null;
        }
        return rankDataGroup.rankDatas[index];
    }

    /// <summary>
    /// Same walk as RankDataGroup.GetFitRankByScore but using the best score, so it returns null
    /// when the best score is below the first goal.
    /// </summary>
    public RankData GetRankDataForBestScore()
    {
        var rankDatas = rankDataGroup.rankDatas;
        var bestScore = ScoreCalculator.Instance.BestScore;
        RankData rankData = null;
        for (int i = 0; i < rankDatas.Count; i++)
        {
            if (rankDatas[i].needScore > bestScore)
            {
                break;
            }
            rankData = rankDatas[i];
        }
        return rankData;
    }

    public float GetFillAmountByGoalIndex(int index)
    {
        // Out-of-range indexes are clamped to the first or last row; for example, 12 with 10 rows
        // reads row 9.
        index = Mathf.Clamp(index, 0, rankLists.Count - 1);
        return rankLists[index].GetFillAmountView();
    }

    /// <summary>
    /// An int's hash code is its own value, so goals of 0, 100 and 500 give the string "0100500".
    /// </summary>
    public string GetRewardDataGroupHash()
    {
        var sb = new System.Text.StringBuilder();
        for (int i = 0; i < rankDataGroup.rankDatas.Count; i++)
        {
            sb.Append(rankDataGroup.rankDatas[i].needScore.GetHashCode());
        }
        return sb.ToString();
    }

    public int GetCountOfItemAbleToGet
    {
        get
        {
            int count = 0;
            for (int i = 0; i < rankDataGroup.rankDatas.Count; i++)
            {
                if (rankDataGroup.rankDatas[i].IsAbleToGet) count++;
            }
            return count;
        }
    }

}
