/*
 * Shows a purchase confirmation for one shop item: InitAlert stores the item, sets the message,
 * lets the GoodsView show the price and currency, and fills the sprite slots; confirming passes
 * the stored item to the shop manager and then runs the base alert's own button handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsAlert : BaseAlert
{
    [SerializeField] protected DataItem dataItem;

    [SerializeField] protected Image[] itemImgs;
    [SerializeField] protected Image itemBoundary;
    [SerializeField] private GoodsView goodsView;

    public DataItem ItemData => dataItem;

    public override void InitAlert(string message, DataItem dataItem)
    {
        this.dataItem = dataItem;
        alertText.text = message;
        // Passing false for the reward flag makes the price colour depend on whether the player
        // can afford it.
        goodsView.SetView(dataItem.needValue, dataItem.buyType, false);
        UpdateImageUI();
    }

    private void UpdateImageUI()
    {
        for (int i = 0; i < itemImgs.Length; i++)
        {
            // Slots beyond the item's sprite count are hidden; slots in range are set and shown.
            if (i < dataItem.itemSprites.Length)
            {
                itemImgs[i].gameObject.SetActive(true);
                itemImgs[i].sprite = dataItem.itemSprites[i];
            }
            else
            {
                itemImgs[i].gameObject.SetActive(false);
            }
        }
    }

    public override void OnClickBtnOnAlert()
    {
        ShopManager.Instance.BuyDataItem(dataItem);
        base.OnClickBtnOnAlert();
    }
}
