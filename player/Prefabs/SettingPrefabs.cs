/*
 * Register wires up three things: the --debug flag into GlobalData.Debug_ModeFlg, the
 * Dialog_Setting builder, and a sceneLoaded handler that adds extra objects whenever MapScene,
 * GameScene or SaveScene loads. It also adds the hand command. Objects whose Awake must see set
 * fields are built through Root, which fills an inactive object and then activates it. The
 * tutorial's hand and TutorialManager refer to each other, and the hand command later finds that
 * hand to report the square under it.
 */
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
        // The flag is read once here, but Loaded checks GlobalData.Debug_ModeFlg on each map load,
        // so anything changing it afterwards changes whether the debug tools appear.
        GlobalData.Debug_ModeFlg = Program.Flag("debug");
        Make.Prefab("Dialog/Dialog_Setting", Setting);
        // The handler is never removed and ignores the load mode, so every load of these scenes,
        // additive ones too, adds a fresh set of objects.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Loaded(scene.name);
        // The board square under the tutorial's hand.
        Program.Commands["hand"] = a =>
        {
            var hand = UnityEngine.Object.FindObjectOfType<HandTutorial>();
            // FindObjectOfType skips inactive objects, so the hand reads as hidden while it is
            // inactive; the square is the first found within 0.5 world units of the hand, else the
            // hand is reported as moving.
            var sq = hand == null ? null : UnityEngine.Object.FindObjectsOfType<Square>().FirstOrDefault(s => Vector2.Distance(s.transform.position, hand.transform.position) < 0.5f);
            Console.WriteLine("hand: " + (hand == null ? "hidden" : sq == null ? "moving" : sq.col + "," + sq.row));
        };
    }

    static GameObject Setting()
    {
        var d = Make.Dialog<Dialog_Setting>("Dialog_Setting");
        var image = Make.Image(d.transform, "Image").transform;
        Make.Button(image, "Close", d, "Call_DialogCloas");
        var main = Make.UI("SettingMain", image).transform;
        var title = Make.Image(main, "Title").gameObject.AddComponent<SwitchLocalization_Texture>();
        Make.Set(title, "JapaneseSp", Make.Sprite("setting_ja"));
        Make.Set(title, "EnglishSp", Make.Sprite("setting_en"));
        var sound = Make.UI("Sound", main).transform;
        Make.Set(d, "SoungON", Make.Text(sound, "ON", "サウンド ON").gameObject);
        Make.Set(d, "SoungOFF", Make.Text(sound, "OFF", "サウンド OFF").gameObject);
        // Both buttons call call_SoundSetting, passing 0 for Btn_ON and 1 for Btn_OFF as the
        // listener's argument.
        Make.Button(sound, "Btn_ON", d, "call_SoundSetting", 0);
        Make.Button(sound, "Btn_OFF", d, "call_SoundSetting", 1);
        Make.Button(main, "Btn_Mail", d, "call_Mail_Open");
        Make.Button(main, "Btn_PrivacyPolicy", d, "call_PrivacyPolicy");
        Make.Button(main, "Btn_Staff", d, "call_Staff");
        Make.Button(main, "Btn_Osusume", d, "call_Osusume");
        // Staff and Mail_View start inactive, and the Back buttons of both call call_Mail_Close.
        var staff = Make.UI("Staff", image);
        Make.Text(staff.transform, "Text", "スタッフ");
        Make.Button(staff.transform, "Btn_Back", d, "call_Mail_Close");
        staff.SetActive(false);
        var mail = Make.UI("Mail_View", image);
        Make.Text(mail.transform, "Text", "お問い合わせをメールで送ります。");
        Make.Button(mail.transform, "Btn_Send", d, "call_Mail_Push");
        Make.Button(mail.transform, "Btn_Back", d, "call_Mail_Close");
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
        var g = Make.UI(name, null);
        g.SetActive(false);
        // Awake runs at the SetActive(true) below, so fill must set every field first; if fill
        // throws, the root stays inactive.
        fill(g.transform);
        g.SetActive(true);
        return g;
    }

    static void DebugTools()
    {
        Root("DebugManager", t =>
        {
            var m = t.gameObject.AddComponent<DebugManager>();
            Make.Button(t, "Btn_Debug", m, "WindowClose");
            var view = Make.UI("DebugView", t).transform;
            Make.Set(m, "goDebugView", view.gameObject);
            // Each of these four buttons is named after the DebugManager method it calls.
            foreach (var f in new[] { "Debug_StageALLOpen", "Debug_StageALLReset", "Debug_AddGameCoin", "Open_Dialog_AdsMovie" })
                Make.Button(view, f, m, f);
            // This button's target is a DebugScript added to the same root, not the DebugManager.
            Make.Button(view, "Call_Debug_LifeSpend", t.gameObject.AddComponent<DebugScript>(), "Call_Debug_LifeSpend");
        });
        Root("MyDebugView", t =>
        {
            var v = t.gameObject.AddComponent<MyDebugView>();
            Make.Set(v, "txClose", Make.Text(Make.Button(t, "Btn_Close", v, "WindowClose").transform, "Text", "▼CLOSE"));
            Make.Set(v, "txWindowSize", Make.Text(Make.Button(t, "Btn_WindowSize", v, "WindowSize").transform, "Text", "▼Window：Min"));
            var view = Make.UI("View", t).transform;
            var panel = Make.UI("Panel", view);
            // Panel is 640 by 300 and the scrollbar 40 by 300, the same height.
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(640f, 300f);
            var bar = Make.UI("Scrollbar", view);
            bar.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 300f);
            Make.Set(v, "goDebugView", view.gameObject);
            Make.Set(v, "goPanel", panel);
            Make.Set(v, "goScrollbar", bar);
            Make.Set(v, "Viewtext", Make.Text(panel.transform, "Text"));
        });
    }

    /// <summary>An effect where a touch begins; each removes itself when its particles end.</summary>
    static void Touch()
    {
        var touch = Make.Go("TouchAnimation").AddComponent<TouchAnimation>();
        Make.Set(touch, "ParticleParentObj", Make.Go("Particles", touch.transform));
        // InstParticle holds an object built outside the scene by Make.Asset, as a prefab field
        // would.
        Make.Set(touch, "InstParticle", Make.Asset(() =>
            Make.Go("TouchEffect", null, typeof(ParticleSystem), typeof(Renderer), typeof(ShurikenParticle), typeof(RenderFrontThanNGUI))));
    }

    /// <summary>The first stage's tutorial: its pages, and the hand that TutorialManager shows during play.</summary>
    static void Tutorial()
    {
        var pages = Make.UI("Tutorial", null);
        pages.SetActive(false);
        var tutorial = pages.AddComponent<Tutorial>();
        // Three sprites, tutorial_1 to tutorial_3, and the Page image starts on the first.
        tutorial.sprites = Enumerable.Range(1, 3).Select(i => Make.Sprite("tutorial_" + i)).ToArray();
        tutorial.image = Make.Image(pages.transform, "Page");
        tutorial.image.sprite = tutorial.sprites[0];
        Make.Button(pages.transform, "Btn_Back", tutorial, "Back");
        Make.Button(pages.transform, "Btn_Next", tutorial, "Next");
        // Btn_Close targets the pages GameObject itself, calling SetActive with false to hide the
        // whole tutorial.
        Make.Button(pages.transform, "Btn_Close", pages, "SetActive", false);
        var hand = Make.Go("Hand", null, typeof(SpriteRenderer));
        hand.SetActive(false);
        // The hand is inactive when HandTutorial is added, so its Awake waits until something
        // activates it; hand and manager then reference each other through tutorialManager and the
        // Hand field.
        hand.AddComponent<HandTutorial>();
        var manager = Make.Go("TutorialManager").AddComponent<TutorialManager>();
        hand.GetComponent<HandTutorial>().tutorialManager = manager;
        Make.Set(manager, "Pages", pages);
        Make.Set(manager, "Hand", hand);
    }

    /// <summary>The cleared stage's picture under its mini panels; its clip plays SE_save_ok through Animation_PlaySound.</summary>
    static void ClearPanel()
    {
        Root("ClearPanel", t =>
        {
            var p = t.gameObject.AddComponent<PanelPearent>();
            Make.Set(p, "Panelimg", Make.Image(t, "Picture"));
            // Six mini panels Mini1 to Mini6, each a text showing its number.
            p.MiniPanels = Enumerable.Range(1, 6).Select(i => Make.Text(t, "Mini" + i, i.ToString()).gameObject).ToArray();
            Make.Set(t.gameObject.AddComponent<Animation_PlaySound>(), "Default_SEname", "SE_save_ok");
            // The clip plays automatically once Root activates the object, after Default_SEname is
            // set; its one event, at 0.5 of its 1 second, calls PlaySE.
            Make.Animation(t.gameObject, true, Make.Clip("Am_ClearPanel", 1f, (0.5f, "PlaySE")));
        });
    }
}
