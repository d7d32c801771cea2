// Stand-in for the in-app billing service (the store behind PurchaseManager): a catalogue with price labels;
// every purchase and restore answers unpaid, so nothing is granted. Only a test's own call approves one purchase
// (a test running the game in-process sets Approved; no option, setting or command does); it then reaches
// ItemManager.Get_PurchaseItem as the store's success would.
using System.Collections.Generic;
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{
    public static PurchaseManager Instance;
    /// <summary>The one product the next purchase may pay for; set only by a test's own call, never by the player.</summary>
    public static string Approved;

    static readonly Dictionary<string, string> Prices = new Dictionary<string, string> {
        { "special01", "¥120" }, { "special02", "¥360" }, { "special03", "¥960" },
        { "item_01", "¥120" }, { "item_02", "¥480" }, { "item_03", "¥960" },
        { "item_04", "¥2,400" }, { "item_05", "¥3,600" }, { "item_06", "¥6,000" }, { "remove_ads", "¥360" },
    };

    void Awake() { Instance = this; DontDestroyOnLoad(gameObject); }

    public string localizedPriceString(string productId) => Prices[productId];

    public void BuyProductID(string productId)
    {
        if (productId != Approved) { Debug.Log("PurchaseManager: " + productId + " declined (not paid)"); return; }
        Approved = null;
        Debug.Log("PurchaseManager: " + productId + " paid");
        ItemManager.Instance.Get_PurchaseItem(productId);
    }

    public void RestorePurchases() { Debug.Log("PurchaseManager: restore failed (nothing paid)"); }
}
