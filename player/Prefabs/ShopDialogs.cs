/*
 * Registers Dialog_ItemShop and Dialog_PaidShop as builders by Resources path. ItemShop fills its
 * BuyItem array with four buy tiers. PaidShop builds two product lists through List and stores
 * them, with its other parts, in public fields. The same product ids appear in both lists, so each
 * such id yields two separate objects, each with its own PaidShop_Item.
 */
using UnityEngine;

/// <summary>
/// The shops' dialog prefabs, Dialog_ItemShop and Dialog_PaidShop, with the child paths their classes find.
/// </summary>
public static class ShopDialogs
{
    public static void Register()
    {
        Make.Prefab("Dialog/Dialog_ItemShop", ItemShop);
        Make.Prefab("Dialog/Dialog_PaidShop", PaidShop);
    }

    static GameObject ItemShop()
    {
        var d = Make.Dialog<Dialog_ItemShop>("Dialog_ItemShop");
        var image = Make.Image(d.transform, "Image").transform;
        var shop = Make.UI("Shop", image).transform;
        var boost = Make.UI("ItemBoost", shop).transform;
        Make.Text(boost, "BoostDescription");
        // The array length and the loop bound are both 4; tier i is named Buy(i+1) and passes i+1
        // to Call_BuyboostItem, so Buy3 fills BuyItem[2] and calls with 3.
        d.BuyItem = new Dialog_ItemShop.C_BuyItem[4];
        for (int i = 0; i < 4; i++)
        {
            var tier = Make.Button(boost, "Buy" + (i + 1), d, "Call_BuyboostItem", i + 1).transform;
            d.BuyItem[i] = new Dialog_ItemShop.C_BuyItem { icon = Make.Image(tier, "icon"), Count = Make.Text(tier, "Count"), Price = Make.Text(tier, "Price") };
        }
        Make.Text(Make.Button(Make.UI("ItemLife", shop).transform, "Button", d, "Call_BuyLife").transform, "Price");
        // Shop, GetLife and getBoost each get their own Close button, all calling
        // Call_DialogCloas.
        Make.Button(shop, "Close", d, "Call_DialogCloas");
        Make.Button(Make.UI("GetLife", image).transform, "Close", d, "Call_DialogCloas");
        var got = Make.UI("getBoost", image).transform;
        var gotImage = Make.Image(got, "Image").transform;
        Make.Image(gotImage, "itemIcon");
        Make.Text(gotImage, "itemCount");
        Make.Button(got, "Close", d, "Call_DialogCloas");
        return d.gameObject;
    }

    static GameObject PaidShop()
    {
        var d = Make.Dialog<Dialog_PaidShop>("Dialog_PaidShop");
        var image = Make.Image(d.transform, "Image").transform;
        d.Shop = Make.UI("Shop", image);
        var shop = d.Shop.transform;
        var scroll = Make.UI("Scroll_Pealent", shop).transform;
        // ItemList_Mini holds six products, all made inactive; ItemList_ALL holds ten, left
        // active. Both list objects themselves stay active.
        d.ItemListMini = List(scroll, "ItemList_Mini", false, "special01", "special02", "special03", "item_02", "item_03", "item_04");
        d.ItemListALL = List(scroll, "ItemList_ALL", true, "special01", "special02", "special03",
            "item_01", "item_02", "item_03", "item_04", "item_05", "item_06", "remove_ads");
        d.Scrollbar = Make.UI("Scrollbar", shop);
        Make.Button(shop, "ItemList", d, "Call_OpenALLItemList");
        Make.Button(shop, "TermsOfUse", d, "Call_terms_of_use");
        Make.Button(shop, "TradingMethod", d, "Call_Trading_method");
        d.RestorePurchases = Make.Button(shop, "RestorePurchases", d, "Call_RestorePurchases").gameObject;
        Make.Button(shop, "Close", d, "Call_DialogCloas");
        d.GetView = Make.UI("GetView", image);
        Make.Button(d.GetView.transform, "Close", d, "Call_DialogCloas");
        return d.gameObject;
    }

    /// <summary>A list laid out top-down by ObjPositionSetting; each product is a PaidShop_Item named by its id.</summary>
    static GameObject List(Transform parent, string name, bool shown, params string[] ids)
    {
        var list = Make.UI(name, parent);
        Make.Add<ObjPositionSetting>(list, o => { o.Objdirection = enumDirection.UP; o.FastPosition = new Vector3(0, -100, 0); o.ObjMargin = 10; });
        foreach (var id in ids)
        {
            var g = Make.UI(id, list.transform);
            ((RectTransform)g.transform).sizeDelta = new Vector2(600, id.StartsWith("special") ? 200 : 100);
            Make.Text(Make.Image(g.transform, "ItemIcon").transform, "Info");
            // The PaidShop_Item is added to the product object itself, and the button inside it
            // calls call_BuyEvent on that component; moneyInfo is the button's text.
            Make.Text(Make.Button(g.transform, "Button", g.AddComponent<PaidShop_Item>(), "call_BuyEvent").transform, "moneyInfo");
            g.SetActive(shown);
        }
        return list;
    }
}
