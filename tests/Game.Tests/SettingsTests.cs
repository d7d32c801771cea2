/*
 * Checks of the settings dialog, links, sharing, review, debug tools, quitting, touch effects, the
 * stage 1 tutorial and hand hint, and the save scene. Some tests drive a separate player process
 * through PlayerSession and read its printed output and prefs file. Others run inside this process
 * through InProcess.Run and call the scripts and Engine.Run directly. The debug-only tests pass
 * --debug, and the stage-level share and review checks first open every stage with the debug
 * button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerSession;

/// <summary>Settings, sharing and review, the debug tools, quitting, the tutorials and the other screen scripts.</summary>
public class SettingsTests
{
    /// <summary>
    /// Setting is the root path of the settings dialog's content; every settings tap and text check
    /// is built on it.
    /// </summary>
    const string D = "Canvas/Dialog_Manager/", Setting = D + "Dialog_Setting(Clone)/Image/";
    const string NoGift = "ItemGet.FirstGame0001=1";

    /// <summary>Starts the player (with the options) on a save holding the int prefs ("key=value") and goes to the map.</summary>
    static PlayerSession Map(string args = "", string dir = null, params string[] prefs) =>
        PlayerSession.ToMap("--seed 1 " + args, dir ?? PlayerSession.SaveWith(prefs));

    [Fact]
    public void SoundOffStaysOffAfterARestartAndMutesTheNextSound()
    {
        string dir;
        // The first session turns sound off and notes its data folder. The second boots on that
        // same folder, so anything it sees must come from what was saved.
        using (var p = Map("", null, NoGift))
        {
            dir = p.DataDir;
            Assert.DoesNotContain("DebugManager", p.Show());   // no debug tools without --debug
            p.Do("tap Canvas/Btn_Setting");
            p.Do("wait 1");
            p.Do("tap " + Setting + "SettingMain/Sound/Btn_OFF");
            var show = Lines(p.Show());
            Assert.Contains("text " + Setting + "SettingMain/Sound/OFF: サウンド OFF", show);
            // Muting keeps the map music's volume at 1.00 and only sets it muted.
            Assert.Contains("sound BGM_map: volume 1.00, muted", show);
        }
        using (var p = Map("", dir))
        {
            Assert.Contains("sound BGM_map: volume 1.00, muted", Lines(p.Show()));
            p.Do("tap Canvas/Btn_Setting");
            var show = Lines(p.Show());
            // A sound effect played while muted is reported muted too. After ON is tapped, the
            // same effect plays unmuted.
            Assert.Contains(show, l => l.StartsWith("sound SE_button: ") && l.EndsWith(", muted"));
            Assert.Contains("text " + Setting + "SettingMain/Sound/OFF: サウンド OFF", show);
            p.Do("wait 1");
            p.Do("tap " + Setting + "SettingMain/Sound/Btn_ON");
            Assert.Contains(Lines(p.Show()), l => l.StartsWith("sound SE_button: ") && !l.EndsWith(", muted"));
        }
    }

    [Fact]
    public void EachLinkOpensItsAddress()
    {
        using var p = Map("--debug", null, NoGift);
        p.Do("tap Canvas/Btn_Setting");
        p.Do("wait 1");
        // Each tap's own output is searched for the "[OpenURL]" line that the player prints in
        // place of opening a browser.
        Assert.Contains("[OpenURL] https://company.example/sp/privacy/", p.Do("tap " + Setting + "SettingMain/Btn_PrivacyPolicy"));
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/developer?id=example", p.Do("tap " + Setting + "SettingMain/Btn_Osusume"));
        p.Do("tap " + Setting + "SettingMain/Btn_Mail");
        // Only the start of the mailto address is compared, because its subject continues past the
        // given text.
        Assert.Contains("[OpenURL] mailto:support@company.example?subject=[問い合わせ:", p.Do("tap " + Setting + "Mail_View/Btn_Send"));
        p.Do("tap " + Setting + "Close");
        p.Do("wait 1");
        // Stage 15 asks for a review, whose button opens the store page.
        p.Do("tap DebugManager/Btn_Debug");
        p.Do("tap DebugManager/DebugView/Debug_StageALLOpen");
        p.Do("wait 3");
        p.Do("click LevelsMap/Stage15");
        p.Do("wait 2");
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=example.puzzle", p.Do("tap " + D + "Dialog_Review(Clone)/Image/Btn_Review"));
    }

    [Fact]
    public void MailViewAndStaffPageGoBackToTheMainPage()
    {
        using var p = Map("", null, NoGift);
        p.Do("tap Canvas/Btn_Setting");
        p.Do("wait 1");
        p.Do("tap " + Setting + "SettingMain/Btn_Mail");
        var show = p.Show();
        Assert.Contains("button " + Setting + "Mail_View/Btn_Send", show);
        // While the mail view is open, both the main page and the dialog's Close button are
        // hidden, so Back is the only way out.
        Assert.DoesNotContain(Setting + "SettingMain", show);
        Assert.DoesNotContain(Setting + "Close", show);
        p.Do("tap " + Setting + "Mail_View/Btn_Back");
        p.Do("tap " + Setting + "SettingMain/Btn_Staff");
        show = p.Show();
        Assert.Contains("text " + Setting + "Staff/Text: スタッフ", show);
        Assert.DoesNotContain(Setting + "SettingMain", show);
        p.Do("tap " + Setting + "Staff/Btn_Back");
        show = p.Show();
        Assert.Contains("button " + Setting + "SettingMain/Btn_Staff", show);
        Assert.DoesNotContain(Setting + "Staff/", show);
    }

    [Fact]
    public void AShareAtStage10HandsOverTheStageTextAndThePicture_AndTheDialogClosesOnReturn()
    {
        using var p = Map("--debug", null, NoGift);
        p.Do("tap DebugManager/Btn_Debug");
        p.Do("tap DebugManager/DebugView/Debug_StageALLOpen");
        p.Do("wait 3");
        p.Do("click LevelsMap/Stage10");
        p.Do("wait 2");
        p.Do("tap " + D + "Dialog_SNS(Clone)/Image/Btn_SNS");
        var shared = p.Do("wait 1");
        // The shared picture is written into the player's data folder, and its bytes must equal
        // the share.png shipped in StreamingAssets.
        var picture = Path.Combine(p.DataDir, "PicSNSimg.png");
        // The text names stage 9 although stage 10 was clicked, and the url field is empty. The
        // picture is reported with its size.
        Assert.Contains("[SocialConnector] Share text=パズルで遊んでいます！アリスリンクでステージ9をクリアしたよ！！\t [Android]https://play.google.com/store/apps/details?id=example.puzzle"
            + " url= picture=" + picture + " (68 bytes)", shared);
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets/SocialConnectorTexture/share.png")), File.ReadAllBytes(picture));
        // Pausing and resuming stands for returning from the share sheet, which is what closes the
        // share dialog.
        p.Do("pause");
        p.Do("resume");
        Assert.DoesNotContain("Dialog_SNS", p.Show());
    }

    [Fact]
    public void AScreenshotShareHandsOverTheCapturedPicture_AndASecondShareWhileOneRunsIsIgnored() => InProcess.Run(() =>
    {
        Engine.Run(2);
        // The screenshot share starts first, and the default share called right after it, while
        // the first is still running, prints nothing. So exactly one SocialConnector line appears.
        var output = InProcess.Out(() => { SocialManager.Instance.call_SNS_SS_Default(); SocialManager.Instance.call_SNS_Default(); Engine.Run(1); });
        Assert.Single(Regex.Matches(output, @"\[SocialConnector\]").Cast<Match>());
        Assert.Contains("picture=" + Application.persistentDataPath + "/PicSNSimg.png (68 bytes)", output);
        // Once the first share has finished, a default share goes through again with its shorter
        // text.
        Assert.Contains("[SocialConnector] Share text=パズルで遊んでいます！\t", InProcess.Out(() => { SocialManager.Instance.call_SNS_Default(); Engine.Run(1); }));
    });

    /// <summary>Swipes the map's camera up to its last stages.</summary>
    static void Top(PlayerSession p)
    {
        // Three full-height upward swipes are enough to bring stage 100 into the clickable list.
        for (int i = 0; i < 3; i++)
        {
            p.Do("swipe 360,1200 360,600 360,0 360,0");
            p.Do("wait 1");
        }
    }

    [Fact]
    public void DebugOpenAllGivesEveryStageThreeStarsAndResetClearsThem()
    {
        using var p = Map("--debug", null, NoGift);
        // The debug view stays hidden until Btn_Debug is tapped.
        Assert.DoesNotContain("DebugManager/DebugView", p.Show());
        p.Do("tap DebugManager/Btn_Debug");
        p.Do("tap DebugManager/DebugView/Debug_StageALLOpen");
        p.Do("wait 3");
        Top(p);
        Assert.Contains("clickable LevelsMap/Stage100 Star1 Star2 Star3 Clear", Lines(p.Show()));
        p.Do("tap DebugManager/Btn_Debug");
        p.Do("tap DebugManager/DebugView/Debug_StageALLReset");
        p.Do("wait 3");
        Top(p);
        // After the reset, stage 100 is listed with no star or Clear mark.
        Assert.Contains("clickable LevelsMap/Stage100", Lines(p.Show()));
    }

    [Fact]
    public void DebugToolsAddCoinsSpendALifeAndOpenTheVideoDialog()
    {
        using var p = Map("--debug", null, NoGift);
        p.Do("tap DebugManager/Btn_Debug");
        // The two debug buttons are tapped one after the other without reopening the debug view,
        // so it stays open after each tap.
        p.Do("tap DebugManager/DebugView/Debug_AddGameCoin");
        p.Do("tap DebugManager/DebugView/Call_Debug_LifeSpend");
        var show = Lines(p.Show());
        Assert.Contains("text Canvas/GUI_Coin: 9000", show);
        Assert.Contains("text Canvas/GUI_Life: 4", show);
        p.Do("tap DebugManager/DebugView/Open_Dialog_AdsMovie");
        Assert.Contains("dialogs: Dialog_AdsMovie(Clone)", Lines(p.Show()));
    }

    [Fact]
    public void DebugWindowClosesOpensChangesSizeAndShowsItsText() => InProcess.Run(() =>
    {
        InProcess.InMap();
        MyDebugView.Instance.View_AddText("one");
        MyDebugView.Instance.View_AddText("two");
        // View_AddText appends each text followed by a newline, which show prints escaped as "\n".
        // View_NewText then replaces everything with the new text.
        Assert.Contains("text MyDebugView/View/Panel/Text: one\\ntwo\\n", InProcess.Do("show"));
        MyDebugView.Instance.View_NewText("three");
        Assert.Contains("text MyDebugView/View/Panel/Text: three\\n\n", InProcess.Do("show"));
        InProcess.Do("tap MyDebugView/Btn_Close");
        var show = InProcess.Do("show");
        // Btn_Close toggles the view: its label reads OPEN while the view is hidden and CLOSE
        // while it is shown.
        Assert.Contains("text MyDebugView/Btn_Close/Text: ▼OPEN", show);
        Assert.DoesNotContain("MyDebugView/View", show);
        InProcess.Do("tap MyDebugView/Btn_Close");
        Assert.Contains("text MyDebugView/Btn_Close/Text: ▼CLOSE", InProcess.Do("show"));
        InProcess.Do("tap MyDebugView/Btn_WindowSize");
        Assert.Contains("text MyDebugView/Btn_WindowSize/Text: ▼Window：Max", InProcess.Do("show"));
        // Btn_WindowSize toggles the panel height between 900 (Max) and 300.
        Assert.Equal(900f, Program.Find("MyDebugView/View/Panel").GetComponent<RectTransform>().sizeDelta.y);
        InProcess.Do("tap MyDebugView/Btn_WindowSize");
        Assert.Equal(300f, Program.Find("MyDebugView/View/Panel").GetComponent<RectTransform>().sizeDelta.y);
    }, "--debug");

    [Fact]
    public void QuittingFromTheQuitDialogEndsThePlayerAndSavesTheExitTime()
    {
        using var p = Map("", null, NoGift);
        // The exit time is not written on start, only on quitting.
        Assert.DoesNotContain("Time.DateOfExit", p.Prefs());
        p.Do("key Escape");
        p.Do("wait 1");
        var output = p.Do("tap " + D + "Dialog_Quit(Clone)/Image/Btn_Quit");
        Assert.Contains("[Quit]", output);
        // Exited waits up to five seconds for the process to end. The prefs file is read only
        // after that, so the saved exit time can be checked.
        Assert.True(p.Exited(5), "the player did not end");
        Assert.Matches(@"string\tTime\.DateOfExit\t\S+", p.Prefs());
    }

    [Fact]
    public void TouchEffectsAppearWhereATouchBeginsAtMostFiveAndGoAway() => InProcess.Run(() =>
    {
        InProcess.InMap();
        // Each of the seven swipes begins a new touch, but no more than five effects exist at
        // once. All of them are gone after two seconds.
        for (int i = 0; i < 7; i++) InProcess.Do("swipe 360,640 360,600");
        Assert.Equal(5, Program.Find("TouchAnimation/Particles").transform.childCount);
        InProcess.Do("wait 2");
        Assert.Equal(0, Program.Find("TouchAnimation/Particles").transform.childCount);
    });

    /// <summary>From the map, stage 1's menu start (help and story already seen) into play, with the tutorial's pages open.</summary>
    static PlayerSession Stage1()
    {
        // The help and story prefs let stage 1's start go straight to the game scene with the
        // tutorial open.
        var p = Map("--seed 3", null, NoGift, "FastHelp.0001=1", "Story.st1_Start=1");
        p.Do("click LevelsMap/Stage1");
        p.Do("wait 1");
        p.Do("tap " + D + "Dialog_MenuPlay(Clone)/Image/Btn_Start");
        p.Do("wait 6");
        return p;
    }

    [Fact]
    public void TheTutorialPagesStopAtTheLastPageAndAtTheFirst() => InProcess.Run(() =>
    {
        GlobalData.StageLevel = 1;   // as the menu's start (whose time check needs the SNTP stand-in) sets it
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
        InProcess.Do("wait 3");
        var image = UnityEngine.Object.FindObjectOfType<Tutorial>().image;
        Assert.Equal("tutorial_1", image.sprite.name);
        // Four Next taps go past the last page and stay on tutorial_3, and four Back taps stop at
        // tutorial_1.
        for (int i = 0; i < 4; i++) InProcess.Do("tap Tutorial/Btn_Next");
        Assert.Equal("tutorial_3", image.sprite.name);
        for (int i = 0; i < 4; i++) InProcess.Do("tap Tutorial/Btn_Back");
        Assert.Equal("tutorial_1", image.sprite.name);
        InProcess.Do("tap Tutorial/Btn_Close");
        Assert.False(image.gameObject.activeInHierarchy);
    });

    [Fact]
    public void TheHandMovesAlongAChainThatCanBeMade()
    {
        using var p = Stage1();
        p.Do("tap Tutorial/Btn_Close");
        p.Do("wait 3");
        var seen = new List<string>();
        for (int i = 0; i < 40; i++)
        {
            // Substring(6) drops "hand: ", leaving either a square or "moving".
            seen.Add(Lines(p.Do("hand"))[0].Substring(6));
            p.Do("wait 0.1");
        }
        // The hand glides from square to square ("moving" between them) and jumps from the chain's end back to its start.
        int start = Enumerable.Range(1, seen.Count - 1).First(i => seen[i] != "moving" && seen[i - 1] != "moving" && seen[i] != seen[i - 1]);
        // The first pair of neighbouring distinct squares with no "moving" between them marks the
        // jump back to the chain's start. The next three distinct squares are that chain.
        var chain = seen.Skip(start).Where(c => c != "moving").Distinct().Take(3).ToArray();
        Assert.Equal(3, chain.Length);
        Assert.Contains("score 0,", p.Do("board"));
        p.Do("drag " + string.Join(" ", chain));
        // Dragging the shown chain hides the hand at once, and the score leaves 0 after the board
        // settles.
        Assert.Equal("hand: hidden", Lines(p.Do("hand"))[0]);
        p.Do("wait 2");
        Assert.DoesNotContain("score 0,", p.Do("board"));
    }

    [Fact]
    public void SaveScenePlaysItsSoundAndShowsTheClearedStagePicture() => InProcess.Run(() =>
    {
        Engine.Run(2);
        SingletonMB<SceneLoadManager>.Instance.SceneLoad("SaveScene", false, false);
        // Outside debug mode the save scene does not show its button within the first second, and
        // it shows six Mini texts.
        var show = Lines(InProcess.Do("wait 1") + InProcess.Do("show"));
        Assert.Contains(show, l => l.StartsWith("sound SE_save_ok: "));
        Assert.DoesNotContain("button Canvas/Button", show);
        Assert.Equal(6, show.Count(l => l.StartsWith("text ClearPanel/Mini")));
        var panel = UnityEngine.Object.FindObjectOfType<PanelPearent>();
        // PanelOpen(3, 2) hides Mini1 and Mini2, shows Mini3 as 3 and switches the picture to
        // panel_stg3. PanelOpen(4, 9) shows no Mini at all.
        panel.PanelOpen(3, 2);
        show = Lines(InProcess.Do("show"));
        Assert.DoesNotContain(show, l => l.StartsWith("text ClearPanel/Mini1:") || l.StartsWith("text ClearPanel/Mini2:"));
        Assert.Contains("text ClearPanel/Mini3: 3", show);
        Assert.Equal("panel_stg3", Program.Find("ClearPanel/Picture").GetComponent<Image>().sprite.name);
        panel.PanelOpen(4, 9);
        Assert.DoesNotContain("ClearPanel/Mini", InProcess.Do("show"));
        Assert.Equal("panel_stg4", Program.Find("ClearPanel/Picture").GetComponent<Image>().sprite.name);
    });

    [Fact]
    public void SaveSceneShowsItsButtonAtOnceInDebugMode() => InProcess.Run(() =>
    {
        Engine.Run(2);
        SingletonMB<SceneLoadManager>.Instance.SceneLoad("SaveScene", false, false);
        // In debug mode the button is already listed 0.2 seconds after the scene load.
        Assert.Contains("button Canvas/Button", InProcess.Do("wait 0.2") + InProcess.Do("show"));
    }, "--debug");
}
