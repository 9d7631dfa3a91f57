/*
 * One face-down card in the lottery grid. In Start it listens for OPEN_REST_LOTTERY_SLOT and
 * registers with LotteryManager under its sibling index. OpenSlot stores the item, sets the reward
 * or rest panel, draws the item sprites and flips the card face up through the IsOpend setter.
 * ResetSlot turns the card face down, clears the item and hides both panels. Start reads
 * LotteryManager.Instance, so the manager's Awake must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LotterySlot : MonoBehaviour
{
    public int index;
    public Image lotteryBackImg;
    public Image lotteryTopImg;
    public Image[] itemImgs;

    public DataItem slotItemData;

    [SerializeField]
    GameObject rewardCheckPanel;

    [SerializeField]
    GameObject restCheckPanel;


    public Color defaultBackColor = Color.white;
    public Color rewardBackColor = Color.white;
    public Color restBackColor = Color.white;

    bool isOpend;

    private void Start()
    {
        // 보상 슬롯이 열리면, 같은 종류의 아이템을 가진 슬롯도 보상 상태로 표시한다.
        EventManager.Instance.AddListener(EVENT_TYPE.OPEN_REST_LOTTERY_SLOT, new EventData(this.gameObject, (poster) =>
        {
            // The poster is the slot that won the reward; any other poster object is ignored.
            LotterySlot castedPoster = poster.GetComponent<LotterySlot>();

            if (castedPoster == null)
                return;
            
            // Slots not opened yet have no item and stay unmarked.
            if (slotItemData == null)
                return;

            // Matching is by item type, not by the same item, so any opened slot of the winning
            // type is shown as a reward.
            if (castedPoster.slotItemData.itemType.Equals(slotItemData.itemType))
            {
                // 동일한 종류의 아이템이므로 보상 상태로 표시
                UpdateSlotState(1);
            }
        }));

        // The sibling index picks this card's face-up sprite, so opendLotterySprites needs an
        // entry for each sibling index in use.
        InitSlot(transform.GetSiblingIndex());
    }

    public bool IsOpend 
    { 
        get 
        { 
            return isOpend; 
        }
        set
        {
            isOpend = value;

            // Setting the flag also swaps the top sprite, so the card image always follows the
            // open state.
            lotteryTopImg.sprite = isOpend ? LotteryManager.Instance.opendLotterySprites[index] : LotteryManager.Instance.unopendLotterySprite;
        }
    }

    public void InitSlot (int index)
    {
        this.index = index;
        ResetSlot();

        // AddLotterySlot skips a slot that is already listed.
        LotteryManager.Instance.AddLotterySlot(this);
    }

    public void ResetSlot ()
    {
        IsOpend = false;
        // A null item is what the open-rest listener uses to skip this slot.
        slotItemData = null;

        UpdateSlotState(0);
    }

    /// <param name="itemData"></param>
    /// <param name="colorIndex">
    /// 0이면 뒷 배경 없음, 
    /// 1이면 보상 슬롯, 
    /// 2이면 남은 나머지 슬롯.
    /// </param>
    public void OpenSlot (DataItem itemData, int colorIndex = 0)
    {
        slotItemData = itemData;
        UpdateSlotState(colorIndex);

        UpdateItemImages();

        IsOpend = true;
    }

    private void UpdateSlotState(int stateIndex)
    {
        switch (stateIndex)
        {
            // Values other than 0, 1 and 2 leave both panels as they are.
            default:
                break;

            // 뒷 배경 없음
            case 0:
                restCheckPanel.SetActive(false);
                rewardCheckPanel.SetActive(false);
                break;

            // 보상
            case 1:
                restCheckPanel.SetActive(false);
                rewardCheckPanel.SetActive(true);
                break;

            // 남은 나머지
            case 2:
                restCheckPanel.SetActive(true);
                rewardCheckPanel.SetActive(false);
                break;
        }
    }

    public void UpdateItemImages()
    {
        for (int i = 0; i < itemImgs.Length; i++)
        {
            // slotItemData must be set before this runs; with 3 images and 1 sprite only image 0
            // is shown.
            if (i < slotItemData.itemSprites.Length)
            {
                itemImgs[i].sprite = slotItemData.itemSprites[i];
                itemImgs[i].gameObject.SetActive(true);
            }
            else
            {
                itemImgs[i].gameObject.SetActive(false);
            }
        }
    }
}
