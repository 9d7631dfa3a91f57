/*
 * Draws a price tag: SetView picks the currency icon for the buy type, shows the amount, colours
 * it by whether the player's coin or dia balance covers it, and titles it as a reward or a
 * purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsView : MonoBehaviour
{
    // Image
    [SerializeField] private Image goodsImg;
    
    // Button
    [SerializeField] private Text goodsAmount;
	[SerializeField] private Text titleText;
    
    
    // Sprite Source
    public Sprite[] goodsSprites;

    // Reward type?
    public void SetView(int price, BuyType type, bool isReward) 
    {
        // check whether player have buyable amount
        var isBuyAble = false;
        var isGoodsImgShow = true;

        // Money source image setting
        switch (type)
        {
            // goodsSprites is read by fixed index, 0 for coin, 1 for dia and 2 for ads; Cash shows
            // no icon.
            case BuyType.Coin:
                // For example, a price of 500 with 300 coins gives false, so the amount gets the
                // not-affordable colour.
                isBuyAble = TankManager.Instance.Coin >= price;
                goodsImg.sprite = goodsSprites[0];
                break;
            case BuyType.Dia:
                isBuyAble = TankManager.Instance.Dia >= price;
                goodsImg.sprite = goodsSprites[1];
                break;
            case BuyType.Cash:
                isBuyAble = true;
                isGoodsImgShow = false;
                break;
            case BuyType.Ads:
                isBuyAble = true;
                goodsImg.sprite = goodsSprites[2];
                break;
        }

        goodsImg.gameObject.SetActive(isGoodsImgShow);

        goodsAmount.text = price.ToString("N0"); // string type value
        goodsAmount.color = isReward ? Color.white : ColorSetting.GetBuyAbleTextColor(isBuyAble);
        titleText.text = isReward ? ConstValue.rewardStr : ConstValue.buyStr;
    }
}
