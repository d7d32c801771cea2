/*
 * Fills a shop entry each time it is enabled and forwards its purchase. This GameObject's name
 * serves as the product ID for both the localized price and the purchase call. The name also picks
 * which ItemManager.PurchaseCoin index supplies the quantity label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaidShop_Item : MonoBehaviour {

    public string DefaultMoneyInfo = "0";

    void OnEnable () {
        SetItemData();
    }

    public void SetItemData(){
        string itemInfo = string.Empty;
        string moneyInfo = "0";

        moneyInfo = this.Get_money();

        // ラベルの設定
        switch(this.gameObject.name){
            case "special01":
                // The special01–03 entries map to indexes 6–8, and item_01–06 map to 0–5; the
                // label is "x" followed by the returned value.
                itemInfo = "x" + ItemManager.Instance.PurchaseCoin( 6 ); // ゲームコイン
            break;

            case "special02":
                itemInfo = "x" + ItemManager.Instance.PurchaseCoin( 7 ); // ゲームコイン 大
            break;

            case "special03":
                itemInfo = "x" + ItemManager.Instance.PurchaseCoin( 8 ); // ゲームコイン 大
            break;

            case "item_01":
                itemInfo = "x" + ItemManager.Instance.PurchaseCoin( 0 ); // コンビネーションアイテム
            break;

            case "item_02":
                itemInfo = "x" + ItemManager.Instance.PurchaseCoin( 1 ); // カラーアイテム
            break;

            case "item_03":
                itemInfo = "x" + ItemManager.Instance.PurchaseCoin( 2 ); // ストライプアイテム
            break;

            case "item_04":
                itemInfo = "x" + ItemManager.Instance.PurchaseCoin( 3 ); // ホイールアイテム
            break;

            case "item_05":
                itemInfo = "x" + ItemManager.Instance.PurchaseCoin( 4 ); // フィッシュアイテム
            break;

            case "item_06":
                itemInfo = "x" + ItemManager.Instance.PurchaseCoin( 5 ); // 爆弾アイテム
            break;

            case "remove_ads":

            break;
        }

        // ラベルの反映
        if(string.Empty != itemInfo){
            transform.Find("ItemIcon/Info").GetComponent<Text>().text = itemInfo;
        }

        transform.Find("Button/moneyInfo").GetComponent<Text>().text = moneyInfo;
    }

    private string Get_money(){
        string return_string = "0";

        return_string = PurchaseManager.Instance.localizedPriceString(this.gameObject.name);

        return return_string;
    }

    public void call_BuyEvent(){
        // Sets the AdsViewSeting flag before the purchase call, whatever that call's result.
        AdsViewSeting.Instance.ShowIntersView = true;
        PurchaseManager.Instance.BuyProductID(this.gameObject.name);
    }
}
