/*
 * Summary panel of the rank screen showing the current rank icon, the best score, a gauge toward
 * the next tier and one reward to highlight. It refreshes once saved data loads and again on each
 * rank reward claim. It finds the current tier from the best score and the neighbouring tiers by
 * index. The gauge fill is copied from the RankList row of the next tier, or set full at the last
 * tier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankView : MonoBehaviour
{
    [SerializeField]
    private Image rankImg;
    [SerializeField]
    private Image rankBackImg;
    [SerializeField]
    private ImageGroupInSlot imageGroup;
    [SerializeField]
    private Image gageBar;
    [SerializeField]
    private Text bestScoreText;

    public RankData prevRankData;
    public RankData currentRankData;
    public RankData nextRankData;

    IEnumerator Start()
    {
        EventManager.Instance.AddListener(UnityEventType.EVENT_RANK_REWARD_GET, new EventData(gameObject, arg0 => { UpdateUI(); }));
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);
        UpdateUI();
    }

    public void UpdateUI()
    {
        currentRankData = RankGroupManager.Instance.GetRankDataForBestScore();
        // Each neighbour is null at its end of the list.
        prevRankData = RankGroupManager.Instance.GetRankDataByIndex(currentRankData.index - 1);
        nextRankData = RankGroupManager.Instance.GetRankDataByIndex(currentRankData.index + 1);

        bestScoreText.text = ScoreCalculator.Instance.BestScore.ToString("N0");

        UpdateCurrentRankImg();
        UpdateCurrentReward();
        if (nextRankData == null)
        {
            gageBar.fillAmount = 1;
        }
        else
        {
            // Copies the row's already drawn fillAmount instead of computing a fill of its own.
            gageBar.fillAmount = RankGroupManager.Instance.GetFillAmountByGoalIndex(nextRankData.index);
        }
    }

    void UpdateCurrentRankImg()
    {
        rankImg.sprite = currentRankData.Sprite;
    }

    void UpdateCurrentReward()
    {
        DataItem rewardData = null;
        // When a next tier exists, its reward is shown at the first tier or whenever the current
        // tier is not claimable; for example, a middle tier already claimed shows the next reward.
        // Otherwise a claimable previous reward is shown ahead of the current one.
        if ((prevRankData == null || !currentRankData.IsAbleToGet) && nextRankData != null)
        {
            rewardData = nextRankData.rewardItem;
            rankBackImg.color = ColorSetting.GetQuestFreeReward(nextRankData.IsAbleToGet);
        }
        else
        {
            if (prevRankData.IsAbleToGet)
            {
                rewardData = prevRankData.rewardItem;
                rankBackImg.color = ColorSetting.GetQuestFreeReward(prevRankData.IsAbleToGet);
            }
            else
            {
                rewardData = currentRankData.rewardItem;
                rankBackImg.color = ColorSetting.GetQuestFreeReward(currentRankData.IsAbleToGet);
            }
        }
        imageGroup.UpdateUI(rewardData);
    }
}
