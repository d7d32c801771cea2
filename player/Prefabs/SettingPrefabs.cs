using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Dialog_Setting; the objects added to scenes after they load: the debug tools on the map (--debug, which sets
/// GlobalData.Debug_ModeFlg), touch effects on the map and in play, the first stage's tutorial, the cleared stage's
/// picture in SaveScene; the command `hand`.
/// </summary>
public static class SettingPrefabs
{
    public static void Register()
    {
        GlobalData.Debug_ModeFlg = Program.Flag("debug");
        B.Prefab("Dialog/Dialog_Setting", Setting);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Loaded(scene.name);
        // The board square under the tutorial's hand.
        Program.Commands["hand"] = a =>
        {
            var hand = UnityEngine.Object.FindObjectOfType<HandTutorial>();
            var sq = hand == null ? null : UnityEngine.Object.FindObjectsOfType<Square>().FirstOrDefault(s => Vector2.Distance(s.transform.position, hand.transform.position) < 0.5f);
            Console.WriteLine("hand: " + (hand == null ? "hidden" : sq == null ? "moving" : sq.col + "," + sq.row));
        };
    }

    static GameObject Setting()
    {
        var d = B.Dialog<Dialog_Setting>("Dialog_Setting");
        var image = B.Image(d.transform, "Image").transform;
        B.Button(image, "Close", d, "Call_DialogCloas");
        var main = B.UI("SettingMain", image).transform;
        var title = B.Image(main, "Title").gameObject.AddComponent<SwitchLocalization_Texture>();
        B.Set(title, "JapaneseSp", B.Sprite("setting_ja"));
        B.Set(title, "EnglishSp", B.Sprite("setting_en"));
        var sound = B.UI("Sound", main).transform;
        B.Set(d, "SoungON", B.Text(sound, "ON", "サウンド ON").gameObject);
        B.Set(d, "SoungOFF", B.Text(sound, "OFF", "サウンド OFF").gameObject);
        B.Button(sound, "Btn_ON", d, "call_SoundSetting", 0);
        B.Button(sound, "Btn_OFF", d, "call_SoundSetting", 1);
        B.Button(main, "Btn_Mail", d, "call_Mail_Open");
        B.Button(main, "Btn_PrivacyPolicy", d, "call_PrivacyPolicy");
        B.Button(main, "Btn_Staff", d, "call_Staff");
        B.Button(main, "Btn_Osusume", d, "call_Osusume");
        var staff = B.UI("Staff", image);
        B.Text(staff.transform, "Text", "スタッフ");
        B.Button(staff.transform, "Btn_Back", d, "call_Mail_Close");
        staff.SetActive(false);
        var mail = B.UI("Mail_View", image);
        B.Text(mail.transform, "Text", "お問い合わせをメールで送ります。");
        B.Button(mail.transform, "Btn_Send", d, "call_Mail_Push");
        B.Button(mail.transform, "Btn_Back", d, "call_Mail_Close");
        mail.SetActive(false);
        return d.gameObject;
    }

    /// <summary>Adds each scene's extra objects after it loads, as parts of that scene.</summary>
    static void Loaded(string scene)
    {
        switch (scene)
        {
            case "MapScene":
                if (GlobalData.Debug_ModeFlg) DebugTools();
                Touch();
                break;
            case "GameScene":
                Tutorial();
                Touch();
                break;
            case "SaveScene":
                ClearPanel();
                break;
        }
    }

    /// <summary>An inactive root, filled and then activated, so that Awake sees the fields set.</summary>
    static GameObject Root(string name, Action<Transform> fill)
    {
        var g = B.UI(name, null);
        g.SetActive(false);
        fill(g.transform);
        g.SetActive(true);
        return g;
    }

    static void DebugTools()
    {
        Root("DebugManager", t =>
        {
            var m = t.gameObject.AddComponent<DebugManager>();
            B.Button(t, "Btn_Debug", m, "WindowClose");
            var view = B.UI("DebugView", t).transform;
            B.Set(m, "goDebugView", view.gameObject);
            foreach (var f in new[] { "Debug_StageALLOpen", "Debug_StageALLReset", "Debug_AddGameCoin", "Open_Dialog_AdsMovie" })
                B.Button(view, f, m, f);
            B.Button(view, "Call_Debug_LifeSpend", t.gameObject.AddComponent<DebugScript>(), "Call_Debug_LifeSpend");
        });
        Root("MyDebugView", t =>
        {
            var v = t.gameObject.AddComponent<MyDebugView>();
            B.Set(v, "txClose", B.Text(B.Button(t, "Btn_Close", v, "WindowClose").transform, "Text", "▼CLOSE"));
            B.Set(v, "txWindowSize", B.Text(B.Button(t, "Btn_WindowSize", v, "WindowSize").transform, "Text", "▼Window：Min"));
            var view = B.UI("View", t).transform;
            var panel = B.UI("Panel", view);
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(640f, 300f);
            var bar = B.UI("Scrollbar", view);
            bar.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 300f);
            B.Set(v, "goDebugView", view.gameObject);
            B.Set(v, "goPanel", panel);
            B.Set(v, "goScrollbar", bar);
            B.Set(v, "Viewtext", B.Text(panel.transform, "Text"));
        });
    }

    /// <summary>An effect where a touch begins; each removes itself when its particles end.</summary>
    static void Touch()
    {
        var touch = B.Go("TouchAnimation").AddComponent<TouchAnimation>();
        B.Set(touch, "ParticleParentObj", B.Go("Particles", touch.transform));
        B.Set(touch, "InstParticle", B.Asset(() =>
            B.Go("TouchEffect", null, typeof(ParticleSystem), typeof(Renderer), typeof(ShurikenParticle), typeof(RenderFrontThanNGUI))));
    }

    /// <summary>The first stage's tutorial: its pages, and the hand that TutorialManager shows during play.</summary>
    static void Tutorial()
    {
        var pages = B.UI("Tutorial", null);
        pages.SetActive(false);
        var tutorial = pages.AddComponent<Tutorial>();
        tutorial.sprites = Enumerable.Range(1, 3).Select(i => B.Sprite("tutorial_" + i)).ToArray();
        tutorial.image = B.Image(pages.transform, "Page");
        tutorial.image.sprite = tutorial.sprites[0];
        B.Button(pages.transform, "Btn_Back", tutorial, "Back");
        B.Button(pages.transform, "Btn_Next", tutorial, "Next");
        B.Button(pages.transform, "Btn_Close", pages, "SetActive", false);
        var hand = B.Go("Hand", null, typeof(SpriteRenderer));
        hand.SetActive(false);
        hand.AddComponent<HandTutorial>();
        var manager = B.Go("TutorialManager").AddComponent<TutorialManager>();
        hand.GetComponent<HandTutorial>().tutorialManager = manager;
        B.Set(manager, "Pages", pages);
        B.Set(manager, "Hand", hand);
    }

    /// <summary>The cleared stage's picture under its mini panels; its clip plays SE_save_ok through Animation_PlaySound.</summary>
    static void ClearPanel()
    {
        Root("ClearPanel", t =>
        {
            var p = t.gameObject.AddComponent<PanelPearent>();
            B.Set(p, "Panelimg", B.Image(t, "Picture"));
            p.MiniPanels = Enumerable.Range(1, 6).Select(i => B.Text(t, "Mini" + i, i.ToString()).gameObject).ToArray();
            B.Set(t.gameObject.AddComponent<Animation_PlaySound>(), "Default_SEname", "SE_save_ok");
            B.Animation(t.gameObject, true, B.Clip("Am_ClearPanel", 1f, (0.5f, "PlaySE")));
        });
    }
}
