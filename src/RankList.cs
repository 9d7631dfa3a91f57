/*
 * One row of the rank screen, showing a tier's goal, rank icon, progress gauge, claimed mark and
 * reward. RankGroupManager supplies the tier and the tier before it through
 * UpdateRankListWithData, and the gauge measures the best score between those two goals. Tapping
 * the reward claims it only if the tier is claimable. The claim grants the reward through the
 * item's RewardProcess, marks it claimed, redraws the row, posts EVENT_RANK_REWARD_GET so other
 * views refresh, and then saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankList : MonoBehaviour
{
    /// <summary>
    /// The previous tier, whose goal is the gauge's starting point.
    /// </summary>
    [HideInInspector]
    public RankData PrevRankListData;

    [HideInInspector]
    public RankData RankListData;

    [SerializeField]
    private ImageGroupInSlot rewardImgGroup;

    [SerializeField]
    private Image rewardGetBtnImg;

    [SerializeField]
    private Image rewardSmallIcon;

    [SerializeField]
    private Text rewardText;

    [SerializeField]
    private Image fillImg;

    [SerializeField]
    private Image rankIconImg;

    [SerializeField]
    private Text goalText;

    [SerializeField]
    private GameObject alreadyGetCheckObj;

    [SerializeField]
    Sprite[] goodsSprite;

    public void UpdateRankListWithData(RankData rankData, RankData prevRankData)
    {
        RankListData = rankData;
        PrevRankListData = prevRankData;
        UpdateUI();
    }

    public void UpdateUI()
    {
        DataItem rewardData = RankListData.rewardItem;

        goalText.text = RankListData.needScore.ToString("N0");
        rankIconImg.sprite = RankListData.Sprite;
        fillImg.fillAmount = GetCurrentFillAmount(ScoreCalculator.Instance.BestScore, RankListData.needScore, PrevRankListData.needScore);
        // UpdateRewardUI runs after this line, so for None rewards its hiding of the check mark
        // wins.
        alreadyGetCheckObj.SetActive(RankListData.IsPlayerGetReward);
        UpdateRewardUI();
        // The get button image is enabled only while the reward is unclaimed.
        rewardGetBtnImg.enabled = !RankListData.IsPlayerGetReward;
    }

    public float GetFillAmountView()
    {
        return fillImg.fillAmount;
    }

    /// <summary>
    /// The fill is the score above the previous goal divided by the gap between the goals, full at
    /// the goal. With prev 1000, goal 3000 and score 2000 this gives 1000/2000 = 0.5. A gap of zero
    /// gives NaN or infinity.
    /// </summary>
    public float GetCurrentFillAmount(int currentScore, int goalScore, int prevRankGoalScore)
    {
        int fitScore = 0;
        if (currentScore >= goalScore)
        {
            fitScore = goalScore - prevRankGoalScore;
        }
        else
        {
            // Below the previous goal the numerator is floored at 0, which gives an empty gauge.
            fitScore = Mathf.Max(currentScore - prevRankGoalScore, 0);
        }
        return (float)fitScore / (float)(goalScore - prevRankGoalScore);
    }

    private void UpdateRewardUI()
    {
        DataItem rewardData = RankListData.rewardItem;

        rewardImgGroup.UpdateUI(rewardData);
        // The button colour depends on whether the reward can be claimed right now.
        rewardGetBtnImg.color = ColorSetting.GetQuestRewardColor(RankListData.IsAbleToGet);
        switch (rewardData.itemType)
        {
            case ItemType.Coin:
            case ItemType.Dia:
                rewardText.text = rewardData.addGoodValue.ToString("N0");
                rewardGetBtnImg.gameObject.SetActive(true);
                rewardSmallIcon.gameObject.SetActive(true);
                // A coin reward uses goodsSprite[0] and a dia reward uses goodsSprite[1].
                rewardSmallIcon.sprite = rewardData.itemType.Equals(ItemType.Coin) ? goodsSprite[0] : goodsSprite[1];
                rewardText.gameObject.SetActive(true);
                break;
            // None rewards hide the get button, the check mark and the gauge's parent object.
            case ItemType.None:
            case ItemType.None2:
                rewardGetBtnImg.gameObject.SetActive(false);
                alreadyGetCheckObj.SetActive(false);
                fillImg.transform.parent.gameObject.SetActive(false);
                break;
            // Other items show their localized name instead of an amount.
            default:
                rewardText.text = rewardData.itemName;
                rewardGetBtnImg.gameObject.SetActive(true);
                rewardSmallIcon.gameObject.SetActive(false);
                rewardText.gameObject.SetActive(true);
                break;
        }
    }

    public void OnClickGetReward()
    {
        // A tap is ignored unless the best score meets the goal and the reward is still unclaimed.
        if (!RankListData.IsAbleToGet)
        {
            return;
        }
        RankListData.rewardItem.RewardProcess();
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Get_Item);
        RankListData.IsPlayerGetReward = true;
        UpdateUI();
        // RankGroupManager and RankView listen for this event and redraw from the new claimed flag
        // before the save runs.
        EventManager.Instance.EventPost(UnityEventType.EVENT_RANK_REWARD_GET, this);
        PlayerDataSaveManager.Instance.Save();
    }
}
