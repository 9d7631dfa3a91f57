using System.Collections;
using UnityEngine;

/// <summary>
/// The main screen's cash bundle offer. Once the save is loaded it fills one CashList row for each
/// item the bundle sells, and its CashItemBuyBtn with the bundle, whose click asks billing for it as
/// DataItem does for a cash item.
/// </summary>
public class CashBundleOffer : MonoBehaviour
{
    public DataCash bundle;
    public CashList[] rows;
    public CashItemBuyBtn buyBtn;

    IEnumerator Start()
    {
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);

        // Rows beyond the selling items are left as they are.
        for (int i = 0; i < rows.Length && i < bundle.sellingItems.Length; i++)
        {
            rows[i].InitItemData(bundle, bundle.sellingItems[i], ColorSetting.weaponBackgroundColor);
        }

        buyBtn.InitBuyBtn(bundle, ColorSetting.GetBuyAbleTextColor(true), () => IAPManager.Instance.BuyProductID(bundle.itemKey));
    }
}
