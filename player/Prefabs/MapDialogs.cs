/*
 * Registers the map's dialog prefabs and the TargetIngr_Map goal icon as builders under their
 * Resources paths, and Boost also builds the menu's booster row here. Five one-message dialogs go
 * through Simple, which registers a closure over its name, message and button pairs. Builders fill
 * dialog fields either by plain assignment or by name through Make.Set, so those strings must
 * match the field names.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialogs opened from the map, with the child paths their classes find: Dialog_MenuPlay (and its goal icon
/// Prefabs/TargetIngr_Map), Dialog_StageLock, Dialog_Help, Dialog_Review, Dialog_SNS, Dialog_Quit,
/// Dialog_ItemGet_FirstGame, Dialog_ItemGet.
/// </summary>
public static class MapDialogs
{
    /// <summary>A booster's icon (the menu's and play's): its button activates it, its Count shows how many are held.</summary>
    public static BoostIcon Boost(Transform parent, GameItemType type)
    {
        // Make.Button gets no target here, so it adds no listener; the icon component does not
        // exist yet, and the listener is added once it does.
        var icon = Make.Button(parent, type.ToString()).gameObject.AddComponent<BoostIcon>();
        icon.type = type;
        icon.GetComponent<Button>().onClick.AddPersistentListener(icon, "ActivateBoost");
        Make.Text(icon.transform, "Count");
        return icon;
    }

    public static void Register()
    {
        Make.Prefab("Dialog/Dialog_MenuPlay", MenuPlay);
        Make.Prefab("Prefabs/TargetIngr_Map", () =>
        {
            var g = Make.UI("TargetIngr_Map", null, typeof(Image));
            ((RectTransform)g.transform).sizeDelta = new Vector2(80, 80);
            var t = g.AddComponent<TargetGUI>();
            // A click on the icon calls Call_OpenTargetDetails on its own TargetGUI, which sits on
            // the same 80 by 80 root as the Image.
            g.AddComponent<Button>().onClick.AddPersistentListener(t, "Call_OpenTargetDetails");
            // TargetGUI.text holds the CountIngr GameObject, not the Text component, and Counter_
            // is added onto that same object.
            t.text = Make.Text(g.transform, "CountIngr").gameObject;
            t.text.AddComponent<Counter_>();
            return g;
        });
        Make.Prefab("Dialog/Dialog_StageLock", () =>
        {
            var d = Make.Dialog<Dialog_StageLock>("Dialog_StageLock");
            var image = Make.Image(d.transform, "Image").transform;
            Make.Text(image, "Text", "星を集めてステージを解放しよう！");
            Make.Text(Make.UI("Stage", image).transform, "StageLevel");
            Make.Text(Make.UI("Target", image).transform, "Count");
            Make.Text(Make.UI("NowStar", image).transform, "Count");
            Make.Set(d, "tfBtOpen", Make.Button(image, "Btn_Open", d, "Call_UnLockStage").transform);
            Make.Set(d, "tfBtClose", Make.Button(image, "Btn_Close", d, "Call_DialogCloas").transform);
            return d.gameObject;
        });
        Make.Prefab("Dialog/Dialog_Help", () =>
        {
            var d = Make.Dialog<Dialog_Help>("Dialog_Help");
            var image = Make.Image(d.transform, "Image").transform;
            d.MoveObj = Make.UI("MoveObj", image);
            d.MoveObject_Parent = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                d.MoveObject_Parent[i] = Make.UI("Page" + (i + 1), d.MoveObj.transform);
                // Pages sit 553 units apart along x inside MoveObj: Page1 at 0, Page2 at 553,
                // Page3 at 1106.
                d.MoveObject_Parent[i].transform.localPosition = new Vector3(553 * i, 0, 0);
                // The page text is picked by index from a three-string array, so the array must
                // grow with the page count; a fourth page would index past its end and throw.
                Make.Text(d.MoveObject_Parent[i].transform, "Text", new[] { "同じ色をなぞって3つ以上つなげよう！", "目標を達成するとクリア！", "ブーストを使って高得点を目指そう！" }[i]);
            }
            d.goButtonBack = Make.Button(image, "Btn_Back", d, "Back").gameObject;
            d.goButtonNext = Make.Button(image, "Btn_Next", d, "Next").gameObject;
            Make.Button(image, "Btn_Close", d, "Call_DialogCloas");
            return d.gameObject;
        });
        // Each (button, method) pair becomes one button under Image calling that method on the
        // dialog; the two item-get dialogs only get a close button.
        Simple<Dialog_Review>("Dialog_Review", "アプリを評価してください！", ("Btn_Review", "Call_Review"), ("Btn_Close", "Call_DialogCloas"));
        Simple<Dialog_SNS>("Dialog_SNS", "クリアをみんなにシェアしてコインをもらおう！", ("Btn_SNS", "Call_SNS"), ("Btn_Close", "Call_DialogCloas"));
        Simple<Dialog_Quit>("Dialog_Quit", "ゲームを終了しますか？", ("Btn_Quit", "Call_ApplicationQuit"), ("Btn_Close", "Call_DialogCloas"));
        Simple<Dialog_ItemGet_FirstGame>("Dialog_ItemGet_FirstGame", "プレゼント！コインを手に入れた！", ("Btn_Close", "Call_DialogCloas"));
        Simple<Dialog_ItemGet>("Dialog_ItemGet", "コインを手に入れた！", ("Btn_Close", "Call_DialogCloas"));
    }

    /// <summary>A dialog of a message, an Image/itemCount text and buttons calling the dialog's methods.</summary>
    static void Simple<T>(string name, string message, params (string button, string method)[] buttons) where T : Dialog_Main =>
        Make.Prefab("Dialog/" + name, () =>
        {
            // The closure keeps name, message and buttons, so every dialog registered through
            // Simple is built with its own values.
            var d = Make.Dialog<T>(name);
            var image = Make.Image(d.transform, "Image").transform;
            Make.Text(image, "Text", message);
            // An empty itemCount text is made for every Simple dialog, including Review, SNS and
            // Quit.
            Make.Text(image, "itemCount");
            foreach (var b in buttons) Make.Button(image, b.button, d, b.method);
            return d.gameObject;
        });

    static GameObject MenuPlay()
    {
        var d = Make.Dialog<Dialog_MenuPlay>("Dialog_MenuPlay");
        var image = Make.Image(d.transform, "Image").transform;
        // The text is both placed under Image/Stage and written by name into the dialog's
        // StageLevel field.
        Make.Set(d, "StageLevel", Make.Text(Make.UI("Stage", image).transform, "StageLevel"));
        Make.Set(d, "BestScore", Make.Text(image, "BestScore"));
        var stars = Make.UI("StarALL", image);
        for (int i = 1; i <= 3; i++) Make.Image(stars.transform, "Star" + i);
        Make.Set(d, "StarALL", stars);
        Make.UI("TargetIngr", Make.UI("TargetIngr", image).transform);
        var mode = Make.UI("GameMode", image).transform;
        Make.Text(mode, "Time", "時間制限");
        Make.Text(mode, "Move", "手数制限");
        var boosts = Make.UI("Boost", image).transform;
        // Bicon gets two icons in this order, Stripes then Colorful_bomb; ToArray runs the Select
        // at once, so both icons are built inside this builder.
        Make.Set(d, "Bicon", new[] { GameItemType.Stripes, GameItemType.Colorful_bomb }.Select(type =>
        {
            var icon = Boost(boosts, type);
            Make.Text(icon.transform, "Check", "使う").gameObject.SetActive(false);
            return icon;
        }).ToArray());
        Make.Button(image, "Btn_Start", d, "Call_GameStart");
        Make.Button(image, "Btn_Close", d, "Call_DialogCloas");
        // TargetDetails hangs straight off the dialog, outside Image, and starts inactive; its own
        // Btn_Close calls Call_CloseTargetDetails.
        d.tf_TargetDetails = Make.UI("TargetDetails", d.transform).transform;
        d.tf_TargetDetails.gameObject.SetActive(false);
        var details = Make.Image(d.tf_TargetDetails, "Image").transform;
        Make.Image(details, "icon");
        Make.Text(details, "Text");
        Make.Button(d.tf_TargetDetails, "Btn_Close", d, "Call_CloseTargetDetails");
        return d.gameObject;
    }
}
