/*
 * Fills a cash-shop buy button with its title, price and click action. A crossed-out first price
 * is shown only for bundles of two or more items.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using AlsaVo;

public class CashItemBuyBtn : MonoBehaviour
{
    public Button button;
    public Text titleText;
    public Text firstPriceText;
    public Text realPriceText;

    private UnityAction onclickFunction;

    private const string firstPriceFormat = "$ {0}";
    private const string realPriceFormat = "<color=green>$</color> {0}";

    public void InitBuyBtn(DataCash data, Color initColor, UnityAction onclick)
    {
        titleText.text = data.itemName;
        titleText.color = initColor;

        if(data.sellingItems.Length < 2)
        {
            firstPriceText.gameObject.SetActive(false);
        }
        else
        {
            firstPriceText.gameObject.SetActive(true);
            // The first price is totalPrice times 1.5, cut to an integer. A totalPrice of 10 shows
            // "$ 15", and 9 shows "$ 13". "N0" adds digit grouping with no decimals.
            var price = (int)(data.totalPrice * 1.5f);
            firstPriceText.text = string.Format(firstPriceFormat, price.ToString("N0"));
        }

        realPriceText.text = string.Format(realPriceFormat, data.totalPrice.ToString("N0"));
        
        onclickFunction = onclick;
        button.onClick.RemoveAllListeners();
        // The lambda reads onclickFunction when clicked, so it runs the action from the latest
        // InitBuyBtn.
        button.onClick.AddListener(() => onclickFunction());
    }
}
