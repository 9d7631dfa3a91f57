// Stand-in for the in-app billing store: it has no price list and answers every purchase unpaid.
using UnityEngine;

public class IAPManager
{
    private static IAPManager instance;
    public static IAPManager Instance
    {
        get
        {
            if (instance == null) instance = new IAPManager();
            return instance;
        }
    }

    public void BuyProductID(string productId)
    {
        Debug.Log("Billing: purchase of " + productId + " was not paid");
    }

    // A store without a price list knows no price: empty text.
    public static string GetLocalPriceString(string productId)
    {
        return string.Empty;
    }
}
