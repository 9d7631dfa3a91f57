/*
 * A preview button in the lottery panel for one weapon item. InitData draws its sprites, rank icon
 * and either the obtained count or a dark sold-out panel. UpdateUI redraws the stored item after
 * its counts change. Clicking opens the weapon preview popup unless the item is a goods item.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryBtn : MonoBehaviour
{
    [SerializeField]
    Animator anim;

    [SerializeField]
    Button linkedBtn;

    [SerializeField]
    DataWeaponItem itemData;

    [Space]
    [SerializeField]
    Image[] itemImage;

    [SerializeField]
    Image boundaryImg;

    [SerializeField]
    Image rankImg;

    [SerializeField]
    Text obtainCountText;

    [SerializeField]
    GameObject blackPanelImg;

    const string introAnimKey = "LotterBtnIntro";

    private void Start()
    {
        // The listener is added once in Start, so clicks work only after this object has started.
        linkedBtn.onClick.AddListener(OnClickBtn);
    }

    public void PlayIntroAnim ()
    {
        anim.Play(introAnimKey);
    }

    public void OnClickBtn()
    {
        // Goods items have no weapon preview, so clicks on them do nothing.
        if (!itemData.IsGoodsItem)
            PopUpManager.Instance.ShowPopUpForWeaponPreview(itemData);
    }

    public void InitData(DataWeaponItem data)
    {
        this.itemData = data;

        // Images past the sprite count are hidden; the others are shown with their sprite.
        for (int i = 0; i < itemImage.Length; i++)
        {
            // Images past the sprite count are hidden; with 4 images and 2 sprites, images 2 and 3
            // are turned off.
            if (itemData.itemSprites.Length > i)
            {
                itemImage[i].gameObject.SetActive(true);
                itemImage[i].sprite = itemData.itemSprites[i];
            }
            else
            {
                itemImage[i].gameObject.SetActive(false);
            }
        }

        // A sold-out item hides its count and is covered by the black panel.
        if (itemData.IsSoldOut)
        {
            obtainCountText.gameObject.SetActive(false);
            blackPanelImg.SetActive(true);
        }
        else
        {
            obtainCountText.gameObject.SetActive(true);
            obtainCountText.text = string.Format(ConstValue.obtainInfoFormat, itemData.currentObtainCount, itemData.maxObtainCount);

            blackPanelImg.SetActive(false);
        }

        rankImg.sprite = ColorSetting.GetRankSprite(itemData.grade);
    }

    public void UpdateUI ()
    {
        InitData(itemData);
    }
}
