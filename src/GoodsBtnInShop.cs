/*
 * Shop button for a goods item: InitBtn stores the item and runs the base UpdateUI, which calls
 * these overrides to fill the title and detail text and to pick the visible buy widget from the
 * item's buy type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsBtnInShop : ItemBtnInShop
{
    [SerializeField] private GameObject coinBuyObj;
    [SerializeField] private GameObject diaBuyObj;
    [SerializeField] private GameObject adsBtnObj;

    [SerializeField] private Text diaText;

    // consts
    private const string cashFormat = "$ {0}";
    private const string diaFormat = "{0} DIA";

    public override void InitBtn(DataItem data)
    {
        itemData = data;
        UpdateUI();
    }

    protected override void UpdateBtnUI(Color backgroundColor)
    {
        // The background colour passed in is not used; the look depends only on the buy type.
        InitButtonByType();
    }

    protected override void UpdateTitleAndDetailTextUI()
    {
        titleText.text = itemData.itemName;
        detailText.text = itemData.itemInfoString;
    }

    private void InitButtonByType()
    {
        // Each handled case turns on one of the three buy objects and turns off the other two; any
        // other buy type leaves them as they were.
        switch (itemData.buyType)
        {
            case BuyType.Ads:
                adsBtnObj.SetActive(true);
                coinBuyObj.SetActive(false);
                diaBuyObj.SetActive(false);
                break;
            case BuyType.Cash:
                adsBtnObj.SetActive(false);
                coinBuyObj.SetActive(false);
                diaBuyObj.SetActive(true);
                // Cash items get their price string from IAPManager by item key, not from
                // needValue.
                coinText.text = IAPManager.GetLocalPriceString(itemData.itemKey);
                break;
            case BuyType.Dia: // UI Image is only "Coin"
                adsBtnObj.SetActive(false);
                coinBuyObj.SetActive(true);
                diaBuyObj.SetActive(false);
                diaText.text = string.Format(diaFormat,
                    itemData.needValue.ToString("N0")); // int value substitue the text type
                break;
            default:
                break;
        }
    }
}
