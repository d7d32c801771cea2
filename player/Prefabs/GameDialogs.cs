/*
 * Registers the four play dialogs as builders under Dialog/ paths, handed through Make.Prefab to
 * Resources so that loading the path runs them. Each builder starts from Make.Dialog, which
 * supplies the dialog component and its open and close Animation. It then adds an Image child
 * holding texts and buttons whose clicks call the named method on the dialog. Pause and Complete
 * get their title and Stage/StageLevel from Stage, while Retry and Failed build their Image
 * directly.
 */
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
        Make.Prefab("Dialog/Dialog_Pause", () =>
        {
            var d = Make.Dialog<Dialog_Pause>("Dialog_Pause");
            var image = Stage(d, "ポーズ");
            Make.Button(image, "Btn_Resume", d, "Call_DialogCloas");
            Make.Button(image, "Btn_Replay", d, "Call_Replay");
            Make.Button(image, "Btn_Home", d, "Call_Home");
            return d.gameObject;
        });
        Make.Prefab("Dialog/Dialog_Complete", () =>
        {
            var d = Make.Dialog<Dialog_Complete>("Dialog_Complete");
            var image = Stage(d, "ステージクリア！");
            // Find("Stage") only works because Stage has already made that child; the three stars
            // Star1 to Star3 are made inactive.
            for (int i = 1; i <= 3; i++) Make.Image(image.Find("Stage"), "Star" + i).gameObject.SetActive(false);
            Make.Text(image, "Score");
            Make.Text(image, "BestScore");
            // The firework comes from Make.Asset, so it is held outside the scene like a prefab in
            // an inspector field rather than placed under the dialog.
            d.fireworkPrefab = Make.Asset(() => Make.Go("Firework", null, typeof(ParticleSystem)));
            Make.Button(image, "Btn_Next", d, "Call_NextLevel");
            Make.Button(image, "Btn_Replay", d, "Call_Replay");
            Make.Button(image, "Btn_Home", d, "Call_Home");
            return d.gameObject;
        });
        Make.Prefab("Dialog/Dialog_Retry", () =>
        {
            var d = Make.Dialog<Dialog_Retry>("Dialog_Retry");
            var image = Make.Image(d.transform, "Image").transform;
            var shop = Make.UI("ExItemShop", image).transform;
            Make.Text(shop, "Boost_Moves", "あと5手でつづける？");
            // Both boost texts are built and left active; nothing here chooses between moves and
            // time.
            Make.Text(shop, "Boost_Time", "あと15秒でつづける？");
            // The Price text is a child of the buy button, not of ExItemShop.
            Make.Text(Make.Button(shop, "Button", d, "Call_BuyExtraItem").transform, "Price");
            Make.Button(shop, "Btn_No", d, "Call_DialogCloas");
            var got = Make.UI("GetItem", image).transform;
            Make.Image(Make.UI("Image", got).transform, "itemIcon");
            Make.Button(got, "Btn_Restart", d, "Call_Restart");
            // These four fields are set by name through Make.Set, private ones too, so each string
            // must match a Dialog_Retry field name exactly.
            Make.Set(d, "TfExItemShop", shop);
            Make.Set(d, "TfgetItem", got);
            Make.Set(d, "Sprite_Moves", Make.Sprite("extra_moves"));
            Make.Set(d, "Sprite_Time", Make.Sprite("extra_time"));
            return d.gameObject;
        });
        Make.Prefab("Dialog/Dialog_Failed", () =>
        {
            var d = Make.Dialog<Dialog_Failed>("Dialog_Failed");
            var image = Make.Image(d.transform, "Image").transform;
            Make.Text(image, "Title", "ゲームオーバー");
            Make.Text(image, "Score");
            Make.Text(image, "BestScore");
            Make.Button(image, "Btn_Replay", d, "Call_Replay");
            Make.Button(image, "Btn_Home", d, "Call_Home");
            return d.gameObject;
        });
    }

    /// <summary>Image with a title and Stage/StageLevel.</summary>
    static Transform Stage(Dialog_Main d, string title)
    {
        var image = Make.Image(d.transform, "Image").transform;
        Make.Text(image, "Title", title);
        Make.Text(Make.UI("Stage", image).transform, "StageLevel");
        return image;
    }
}
