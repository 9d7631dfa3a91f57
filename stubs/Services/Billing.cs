// Stand-in for the in-app billing store: it has no price list and answers every purchase unpaid, unless a test sets AnswerPaid.
using System;
using UnityEngine;

public class IAPManager
{
    // Set only by a test: the store then answers paid.
    public static bool AnswerPaid;
    // Runs with the product key when the store answers paid (nothing in the game handles a paid result).
    public static Action<string> OnPaid;
    public static string LastProductId;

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
        LastProductId = productId;
        if (!AnswerPaid)
        {
            Debug.Log("Billing: purchase of " + productId + " was not paid");
            return;
        }
        Debug.Log("Billing: purchase of " + productId + " was paid");
        if (OnPaid != null) OnPaid(productId);
    }

    // A store without a price list knows no price: empty text.
    public static string GetLocalPriceString(string productId)
    {
        return string.Empty;
    }
}
