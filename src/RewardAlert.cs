/*
 * Reward popup that shows a message with the reward item's images. InitAlert stores the item, sets
 * the text and fills the image slots.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 현재 6개의 슬롯이 있는 룰렛을 사용하고 있으며
/// 그 때문에 아이템 아이콘은 6개 이하 AllPlus type 아이템만 지원합니다.
/// </summary>
public class RewardAlert : BaseAlert
{
    [SerializeField]
    protected DataItem dataItem = null;

    [SerializeField]
    protected Image[] itemImgs;

    [SerializeField]
    protected Image itemBoundary;

    [SerializeField]
    protected Text itemInfoText;

    public DataItem ItemData
    {
        get
        {
            return dataItem;
        }
    }

    public override void InitAlert(string message, DataItem dataItem)
    {
        this.dataItem = dataItem;
        alertText.text = message;

        UpdateImageUI();
    }

    void UpdateImageUI()
    {
        // The first images get the item's sprites and the rest are hidden; for 3 sprites and 6
        // images, images 0 to 2 are filled and 3 to 5 hidden.
        for (int i = 0; i < itemImgs.Length; ++i)
        {
            if (i < dataItem.itemSprites.Length)
            {
                itemImgs[i].sprite = dataItem.itemSprites[i];
            }
            else
            {
                itemImgs[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Uses the base alert click handling without changes.
    /// </summary>
    public override void OnClickBtnOnAlert()
    {
        base.OnClickBtnOnAlert();
    }
}
