/*
 * A shop entry button that shows one DataItem: its sprites, name, obtained count, price, currency
 * icon and sold-out state. InitBtn stores the data, points the info, body and buy buttons at
 * ShopManager.OnClickBtn with that data, and draws the UI. Start re-draws the entry whenever
 * ON_UPDATE_GOODS is posted and sets the localized sold-out label. UpdateUI picks the background
 * color and rank icon, then UpdateAllUI draws images, texts and the button in that order; the
 * virtual steps let subclasses change any part.
 */
using Buff;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using AlsaVo;

public class ItemBtnInShop : MonoBehaviour
{
    // ShopManager에의 접근을 대신할 데이터
    public DataItem itemData;

    [SerializeField]
    protected Text titleText;

    [SerializeField]
    protected Text detailText;

    [SerializeField]
    Button thisBtn;

    [SerializeField]
    Button infoBtn;

    [SerializeField]
    Image[] itemImgs;

    [SerializeField]
    Button buyBtn;

    [SerializeField]
    Text btnTitleText;

    [SerializeField]
    GameObject soldOutObj;

    [SerializeField]
    Image imageRankIcon;

    [SerializeField]
    protected Text coinText;

    [SerializeField]
    private Text soulOutText;

    [SerializeField]
    Image goodsImg;

    [Space]
    [SerializeField]
    Sprite[] goodsSprites;

    const string obtainCountFormat = "{0} / {1}";
    const string coinFormat = "{0}coin";
    const string cashFormat = "{0}Dia";

    /// <summary>
    /// Sold out once the obtained count reaches the maximum; with currentObtainCount 3 and
    /// maxObtainCount 3 this is true.
    /// </summary>
    public bool IsSoldOut { get { return itemData.currentObtainCount >= itemData.maxObtainCount; } }

    public bool isPayAble;

    protected void Start()
    {
        // The listener is registered with this button's game object, and each post redraws the
        // whole entry from itemData.
        EventManager.Instance.AddListener(EVENT_TYPE.ON_UPDATE_GOODS, new EventData(this.gameObject, (poster) =>
        {
            UpdateUI();
        }));

        UpdateTitleText();
    }    

    public ItemType GetBtnType ()
    {
        return itemData.itemType;
    }

    public bool IsHave ()
    {
        return itemData.isHave;
    }

    public virtual void InitBtn(DataItem data)
    {
        itemData = data;
        
        infoBtn.onClick.AddListener(OnClickBtnInShop);
        thisBtn.onClick.AddListener(OnClickBtnInShop);
        buyBtn.onClick.AddListener(OnClickBtnInShop);

        UpdateUI();
    }

    public virtual void UpdateUI()
    {
        // The background is always the weapon background color here and is passed down until
        // UpdateBtnUI tints thisBtn with it.
        var backGroundColor = ColorSetting.weaponBackgroundColor;

        if(btnTitleText != null)
        {
            btnTitleText.text = ConstValue.buyStr;
        }

        if(imageRankIcon != null)
        {
            imageRankIcon.sprite = ColorSetting.GetRankSprite(itemData.grade);
        }

        UpdateAllUI(backGroundColor);
    }

    protected virtual void UpdateAllUI(Color backGroundColor)
    {
        UpdateImageUI();
        UpdateTitleAndDetailTextUI();
        UpdateBtnUI(backGroundColor);
    }

    /// <summary>
    /// 활성화 시킬 이미지를 활성화 하고, 실제 아이템 이미지를 바꿔주는 코드.
    /// </summary>
    private void UpdateImageUI()
    {
        // Slots past the item's sprite count are hidden; with 3 images and 2 sprites, images 0 and
        // 1 show the sprites and image 2 is hidden.
        for (int i = 0; i < itemImgs.Length; i++)
        {
            if (i < itemData.itemSprites.Length)
            {
                itemImgs[i].gameObject.SetActive(true);
                itemImgs[i].sprite = itemData.itemSprites[i];
            }
            else
            {
                itemImgs[i].gameObject.SetActive(false);
            }
        }
    }

    protected virtual void UpdateTitleAndDetailTextUI()
    {
        titleText.text = itemData.itemName;
        // With 1 of 3 obtained this reads "1 / 3".
        detailText.text = string.Format(obtainCountFormat, itemData.currentObtainCount, itemData.maxObtainCount);
    }
    
    protected virtual void UpdateBtnUI(Color backgroundColor)
    {
        // The price, buy type and CanBuy check come from DataWeaponItem, so itemData must be that
        // type for this method.
        var castedData = itemData as DataWeaponItem;

        // isPayAble is public and also picks the price text color below.
        isPayAble = castedData.CanBuy();
        // "N0" adds group separators and no decimals, so 12500 shows as "12,500" in a culture that
        // uses commas.
        coinText.text = castedData.needValue.ToString("N0");

        // Only Coin and Dia set a sprite; any other buy type keeps the sprite from before.
        switch (castedData.buyType)
        {
            // coin, 즉 골드 상품이다.
            case BuyType.Coin:
                goodsImg.sprite = goodsSprites[0];
                break;

            case BuyType.Dia:
                goodsImg.sprite = goodsSprites[1];
                break;
        }        

        // When sold out, the buy button is hidden and the goods icon is left as it was; otherwise
        // the icon and buy button are shown.
        if (IsSoldOut)
        {
            soldOutObj.SetActive(true);
            buyBtn.gameObject.SetActive(false);
        }
        else
        {
            goodsImg.gameObject.SetActive(true);
            soldOutObj.SetActive(false);
            buyBtn.gameObject.SetActive(true);
        }

        coinText.color = ColorSetting.GetBuyAbleTextColor(isPayAble);
        thisBtn.image.color = backgroundColor;
    }

    public void OnClickBtnInShop()
    {
        ShopManager.Instance.OnClickBtn(itemData);
    }

    public int Compare (DataItem target)
    {
        return itemData.Compare(target);
    }

    private void UpdateTitleText()
    {
        if (soulOutText != null)
            soulOutText.text = Language.Instance.Get("ConstValue", "soldOut");
    }
}
