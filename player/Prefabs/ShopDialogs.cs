using UnityEngine;

/// <summary>
/// The shops' dialog prefabs, Dialog_ItemShop and Dialog_PaidShop, with the child paths their classes find.
/// </summary>
public static class ShopDialogs
{
    public static void Register()
    {
        B.Prefab("Dialog/Dialog_ItemShop", ItemShop);
        B.Prefab("Dialog/Dialog_PaidShop", PaidShop);
    }

    static GameObject ItemShop()
    {
        var d = B.Dialog<Dialog_ItemShop>("Dialog_ItemShop");
        var image = B.Image(d.transform, "Image").transform;
        var shop = B.UI("Shop", image).transform;
        var boost = B.UI("ItemBoost", shop).transform;
        B.Text(boost, "BoostDescription");
        d.BuyItem = new Dialog_ItemShop.C_BuyItem[4];
        for (int i = 0; i < 4; i++)
        {
            var tier = B.Button(boost, "Buy" + (i + 1), d, "Call_BuyboostItem", i + 1).transform;
            d.BuyItem[i] = new Dialog_ItemShop.C_BuyItem { icon = B.Image(tier, "icon"), Count = B.Text(tier, "Count"), Price = B.Text(tier, "Price") };
        }
        B.Text(B.Button(B.UI("ItemLife", shop).transform, "Button", d, "Call_BuyLife").transform, "Price");
        B.Button(shop, "Close", d, "Call_DialogCloas");
        B.Button(B.UI("GetLife", image).transform, "Close", d, "Call_DialogCloas");
        var got = B.UI("getBoost", image).transform;
        var gotImage = B.Image(got, "Image").transform;
        B.Image(gotImage, "itemIcon");
        B.Text(gotImage, "itemCount");
        B.Button(got, "Close", d, "Call_DialogCloas");
        return d.gameObject;
    }

    static GameObject PaidShop()
    {
        var d = B.Dialog<Dialog_PaidShop>("Dialog_PaidShop");
        var image = B.Image(d.transform, "Image").transform;
        d.Shop = B.UI("Shop", image);
        var shop = d.Shop.transform;
        var scroll = B.UI("Scroll_Pealent", shop).transform;
        d.ItemListMini = List(scroll, "ItemList_Mini", false, "special01", "special02", "special03", "item_02", "item_03", "item_04");
        d.ItemListALL = List(scroll, "ItemList_ALL", true, "special01", "special02", "special03",
            "item_01", "item_02", "item_03", "item_04", "item_05", "item_06", "remove_ads");
        d.Scrollbar = B.UI("Scrollbar", shop);
        B.Button(shop, "ItemList", d, "Call_OpenALLItemList");
        B.Button(shop, "TermsOfUse", d, "Call_terms_of_use");
        B.Button(shop, "TradingMethod", d, "Call_Trading_method");
        d.RestorePurchases = B.Button(shop, "RestorePurchases", d, "Call_RestorePurchases").gameObject;
        B.Button(shop, "Close", d, "Call_DialogCloas");
        d.GetView = B.UI("GetView", image);
        B.Button(d.GetView.transform, "Close", d, "Call_DialogCloas");
        return d.gameObject;
    }

    /// <summary>A list laid out top-down by ObjPositionSetting; each product is a PaidShop_Item named by its id.</summary>
    static GameObject List(Transform parent, string name, bool shown, params string[] ids)
    {
        var list = B.UI(name, parent);
        B.Add<ObjPositionSetting>(list, o => { o.Objdirection = enumDirection.UP; o.FastPosition = new Vector3(0, -100, 0); o.ObjMargin = 10; });
        foreach (var id in ids)
        {
            var g = B.UI(id, list.transform);
            ((RectTransform)g.transform).sizeDelta = new Vector2(600, id.StartsWith("special") ? 200 : 100);
            B.Text(B.Image(g.transform, "ItemIcon").transform, "Info");
            B.Text(B.Button(g.transform, "Button", g.AddComponent<PaidShop_Item>(), "call_BuyEvent").transform, "moneyInfo");
            g.SetActive(shown);
        }
        return list;
    }
}
