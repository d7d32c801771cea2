/*
 * Runs the paid shop, switching between two item lists, a shop view and a get-item view. On open
 * the full list is built: each special pack and the ad-removal item are shown only while their
 * saved purchase flag is 0, and the list is repositioned. Call_OpenALLItemList switches to the
 * mini list, which shows only the first unbought special pack, or the regular items once all three
 * are bought. The info and restore buttons set ShowIntersView before opening an external page or
 * restoring purchases.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dialog_PaidShop : Dialog_Main {

    public GameObject ItemListMini;
    public GameObject ItemListALL;
    public GameObject Shop;
    public GameObject GetView;
    public GameObject Scrollbar;
    /// <summary>
    /// Restore purchases button, hidden on every open.
    /// </summary>
    public GameObject RestorePurchases;
    protected override void Vi_Awake()
    {
    }

    protected override void Vi_Start()
    {
    }

    ///==================================================

    protected override void Vi_Dialog_Open()
    {
        this.ItemListMiniSetting(false);
        this.ItemListALLSetting(true);
        this.Shop.SetActive(true);
        this.GetView.SetActive(false);
        this.Scrollbar.SetActive(true);
        this.RestorePurchases.SetActive(false);
    }

    protected override void Vi_Dialog_Cloas()
    {
    }

    protected override void Vi_Dialog_OpenAmEnd() { }
    protected override void Vi_Dialog_CloasAmEnd() { }
    ///==================================================

    public void Call_terms_of_use()
    {
        // Sets the ad view flag before handing off to the external terms page.
        AdsViewSeting.Instance.ShowIntersView = true;
        Application.OpenURL("https://shop.example/smartphone_app/RulesOnUse.html");
    }

    public void Call_Trading_method()
    {
        AdsViewSeting.Instance.ShowIntersView = true;
        Application.OpenURL("https://shop.example/smartphone_app/DispBaseOnSpeTrade.html");
    }

    public void Call_RestorePurchases()
    {
        AdsViewSeting.Instance.ShowIntersView = true;
        PurchaseManager.Instance.RestorePurchases();
    }

    public void Call_OpenALLItemList()
    {
        SingletonMB<AudioManager>.Instance._Play("SE_button");
        this.ItemListMiniSetting(true);
        this.ItemListALLSetting(false);
        this.Shop.SetActive(true);
        this.GetView.SetActive(false);
        this.Scrollbar.SetActive(true);
    }

    public void Call_GetItemView()
    {
        this.Shop.SetActive(false);
        this.GetView.SetActive(true);
        SingletonMB<AudioManager>.Instance._Play("SE_dia");
    }

    /// <summary>
    /// Builds the mini list as a cascade: special01 is checked first, and later packs are checked
    /// only after earlier ones are bought. For example, if special01 is bought and special02 is
    /// not, special01 is hidden, special02 is shown and special03 is not touched. With viewtype
    /// false, only the list object is hidden.
    /// </summary>
    private void ItemListMiniSetting(bool viewtype)
    {
        bool allOne = false;
        bool one = false;

        this.ItemListMini.SetActive(viewtype);

        if (viewtype)
        {
            // A stored value of 0, which is also the default when the key is missing, means not
            // bought, so the pack is shown.
            one = (SingletonMB<PrefsManager>.Instance.Load_CustomInt("Paid.special01", 0) == 0) ? true : false;
            allOne = one;
            transform.Find("Image/Shop/Scroll_Pealent/ItemList_Mini/special01").gameObject.SetActive(one);

            if (!allOne)
            {
                one = (SingletonMB<PrefsManager>.Instance.Load_CustomInt("Paid.special02", 0) == 0) ? true : false;
                allOne = one;
                transform.Find("Image/Shop/Scroll_Pealent/ItemList_Mini/special02").gameObject.SetActive(one);
            }

            if (!allOne)
            {
                one = (SingletonMB<PrefsManager>.Instance.Load_CustomInt("Paid.special03", 0) == 0) ? true : false;
                allOne = one;
                transform.Find("Image/Shop/Scroll_Pealent/ItemList_Mini/special03").gameObject.SetActive(one);
            }

            // Reached only when all three specials are bought; one is false here, so the regular
            // item entries are activated.
            if (!allOne)
            {

                transform.Find("Image/Shop/Scroll_Pealent/ItemList_Mini/item_02").gameObject.SetActive(!one);
                transform.Find("Image/Shop/Scroll_Pealent/ItemList_Mini/item_02").gameObject.SetActive(!one);
                transform.Find("Image/Shop/Scroll_Pealent/ItemList_Mini/item_03").gameObject.SetActive(!one);
                transform.Find("Image/Shop/Scroll_Pealent/ItemList_Mini/item_04").gameObject.SetActive(!one);

            }

            var ObjPosSet = transform.Find("Image/Shop/Scroll_Pealent/ItemList_Mini").GetComponent<ObjPositionSetting>();
            // When no special pack is shown, the list's first position moves to (0, -50, 0) before
            // Setting lays out the entries.
            if (!allOne)
            {
                ObjPosSet.FastPosition = new Vector3(0, -50, 0);
            }

            ObjPosSet.Setting();
        }

    }

    /// <summary>
    /// Unlike the mini list, each special pack and remove_ads is checked independently and shown
    /// while its flag is 0.
    /// </summary>
    private void ItemListALLSetting(bool viewtype)
    {

        bool allOne = false;
        bool one = false;
        bool two = false;
        bool three = false;

        this.ItemListALL.SetActive(viewtype);

        if (viewtype)
        {
            one = (SingletonMB<PrefsManager>.Instance.Load_CustomInt("Paid.special01", 0) == 0) ? true : false;
            transform.Find("Image/Shop/Scroll_Pealent/ItemList_ALL/special01").gameObject.SetActive(one);

            two = (SingletonMB<PrefsManager>.Instance.Load_CustomInt("Paid.special02", 0) == 0) ? true : false;
            transform.Find("Image/Shop/Scroll_Pealent/ItemList_ALL/special02").gameObject.SetActive(two);

            three = (SingletonMB<PrefsManager>.Instance.Load_CustomInt("Paid.special03", 0) == 0) ? true : false;
            transform.Find("Image/Shop/Scroll_Pealent/ItemList_ALL/special03").gameObject.SetActive(three);

            var remove_ads = (SingletonMB<PrefsManager>.Instance.Load_CustomInt("Paid.remove_ads", 0) == 0) ? true : false;
            transform.Find("Image/Shop/Scroll_Pealent/ItemList_ALL/remove_ads").gameObject.SetActive(remove_ads);

            var ObjPosSet = transform.Find("Image/Shop/Scroll_Pealent/ItemList_ALL").GetComponent<ObjPositionSetting>();
            // The offset applies only when all three specials are bought; the remove_ads state
            // does not affect it.
            if (!one && !two && !three )
            {
                ObjPosSet.FastPosition = new Vector3(0, -50, 0);
            }

            ObjPosSet.Setting();
        }
    }
}
