// The main scene's cash bundle offer: once the save is loaded it fills the scene's CashList rows with the
// bundle's selling items and its CashItemBuyBtn with the bundle, whose click asks billing for it (as DataItem does for a cash item).
// The first commit has no caller of CashList.InitItemData / CashItemBuyBtn.InitBuyBtn; this plays the scene's part.
using System.Collections;
using UnityEngine;

namespace GamePlayer
{
    public class CashBundleOffer : MonoBehaviour
    {
        public DataCash bundle;
        public CashList[] rows;
        public CashItemBuyBtn buyBtn;

        IEnumerator Start()
        {
            yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);
            for (int i = 0; i < rows.Length && i < bundle.sellingItems.Length; i++)
                rows[i].InitItemData(bundle, bundle.sellingItems[i], ColorSetting.weaponBackgroundColor);
            buyBtn.InitBuyBtn(bundle, ColorSetting.GetBuyAbleTextColor(true), () => IAPManager.Instance.BuyProductID(bundle.itemKey));
        }
    }
}
