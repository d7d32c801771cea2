using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Static Instance; in-app purchase wrapper (product ids = PaidShop_Item GameObject names).
public class PurchaseManager : UnityEngine.MonoBehaviour
{
    public static PurchaseManager Instance;
    public void BuyProductID(string productId) { }
    public void RestorePurchases() { }
    public string localizedPriceString(string productId) => throw null;
}
