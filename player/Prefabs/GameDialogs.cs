using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialogs of play, with the child paths their classes find: Dialog_Pause, Dialog_Complete, Dialog_Retry (extra
/// moves or seconds for coins), Dialog_Failed; their buttons next stage, replay, home.
/// </summary>
public static class GameDialogs
{
    public static void Register()
    {
        B.Prefab("Dialog/Dialog_Pause", () =>
        {
            var d = B.Dialog<Dialog_Pause>("Dialog_Pause");
            var image = Stage(d, "ポーズ");
            B.Button(image, "Btn_Resume", d, "Call_DialogCloas");
            B.Button(image, "Btn_Replay", d, "Call_Replay");
            B.Button(image, "Btn_Home", d, "Call_Home");
            return d.gameObject;
        });
        B.Prefab("Dialog/Dialog_Complete", () =>
        {
            var d = B.Dialog<Dialog_Complete>("Dialog_Complete");
            var image = Stage(d, "ステージクリア！");
            for (int i = 1; i <= 3; i++) B.Image(image.Find("Stage"), "Star" + i).gameObject.SetActive(false);
            B.Text(image, "Score");
            B.Text(image, "BestScore");
            d.fireworkPrefab = B.Asset(() => B.Go("Firework", null, typeof(ParticleSystem)));
            B.Button(image, "Btn_Next", d, "Call_NextLevel");
            B.Button(image, "Btn_Replay", d, "Call_Replay");
            B.Button(image, "Btn_Home", d, "Call_Home");
            return d.gameObject;
        });
        B.Prefab("Dialog/Dialog_Retry", () =>
        {
            var d = B.Dialog<Dialog_Retry>("Dialog_Retry");
            var image = B.Image(d.transform, "Image").transform;
            var shop = B.UI("ExItemShop", image).transform;
            B.Text(shop, "Boost_Moves", "あと5手でつづける？");
            B.Text(shop, "Boost_Time", "あと15秒でつづける？");
            B.Text(B.Button(shop, "Button", d, "Call_BuyExtraItem").transform, "Price");
            B.Button(shop, "Btn_No", d, "Call_DialogCloas");
            var got = B.UI("GetItem", image).transform;
            B.Image(B.UI("Image", got).transform, "itemIcon");
            B.Button(got, "Btn_Restart", d, "Call_Restart");
            B.Set(d, "TfExItemShop", shop);
            B.Set(d, "TfgetItem", got);
            B.Set(d, "Sprite_Moves", B.Sprite("extra_moves"));
            B.Set(d, "Sprite_Time", B.Sprite("extra_time"));
            return d.gameObject;
        });
        B.Prefab("Dialog/Dialog_Failed", () =>
        {
            var d = B.Dialog<Dialog_Failed>("Dialog_Failed");
            var image = B.Image(d.transform, "Image").transform;
            B.Text(image, "Title", "ゲームオーバー");
            B.Text(image, "Score");
            B.Text(image, "BestScore");
            B.Button(image, "Btn_Replay", d, "Call_Replay");
            B.Button(image, "Btn_Home", d, "Call_Home");
            return d.gameObject;
        });
    }

    /// <summary>Image with a title and Stage/StageLevel.</summary>
    static Transform Stage(Dialog_Main d, string title)
    {
        var image = B.Image(d.transform, "Image").transform;
        B.Text(image, "Title", title);
        B.Text(B.UI("Stage", image).transform, "StageLevel");
        return image;
    }
}
