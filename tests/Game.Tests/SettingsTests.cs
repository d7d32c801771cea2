using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Settings, sharing and review, the leaderboard, the debug tools, quitting, the tutorials and the other screen scripts.</summary>
public class SettingsTests
{
    const string D = "Canvas/Dialog_Manager/", Setting = D + "Dialog_Setting(Clone)/Image/";
    const string NoGift = "ItemGet.FirstGame0001=1";

    /// <summary>Starts the player (with the options) on a save holding the int prefs ("key=value") and goes to the map.</summary>
    static PlayerSession Map(string args = "", string dir = null, params string[] prefs)
    {
        dir = dir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        if (prefs.Length > 0) File.WriteAllLines(Path.Combine(dir, "PlayerPrefs.txt"), prefs.Select(p => "int\t" + p.Replace("=", "\t")));
        var s = new PlayerSession("--seed 1 " + args, dir);
        s.Do("wait 2");
        s.Do("tap Canvas/Start");
        s.Do("wait 5");
        return s;
    }

    static string[] Lines(string output) => output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();

    static string Prefs(PlayerSession p) => File.ReadAllText(Path.Combine(p.DataDir, "PlayerPrefs.txt"));

    [Fact]
    public void SoundOffStaysOffAfterARestartAndMutesTheNextSound()
    {
        string dir;
        using (var p = Map("", null, NoGift))
        {
            dir = p.DataDir;
            Assert.DoesNotContain("DebugManager", p.Show());   // no debug tools without --debug
            p.Do("tap Canvas/Btn_Setting");
            p.Do("wait 1");
            p.Do("tap " + Setting + "SettingMain/Sound/Btn_OFF");
            var show = Lines(p.Show());
            Assert.Contains("text " + Setting + "SettingMain/Sound/OFF: サウンド OFF", show);
            Assert.Contains("sound BGM_map: volume 1.00, muted", show);
        }
        using (var p = Map("", dir))
        {
            Assert.Contains("sound BGM_map: volume 1.00, muted", Lines(p.Show()));
            p.Do("tap Canvas/Btn_Setting");
            var show = Lines(p.Show());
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
        Assert.Contains("[OpenURL] https://company.example/sp/privacy/", p.Do("tap " + Setting + "SettingMain/Btn_PrivacyPolicy"));
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/developer?id=example", p.Do("tap " + Setting + "SettingMain/Btn_Osusume"));
        p.Do("tap " + Setting + "SettingMain/Btn_Mail");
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
        var picture = Path.Combine(p.DataDir, "PicSNSimg.png");
        Assert.Contains("[SocialConnector] Share text=パズルで遊んでいます！アリスリンクでステージ9をクリアしたよ！！\t [Android]https://play.google.com/store/apps/details?id=example.puzzle"
            + " url= picture=" + picture + " (68 bytes)", shared);
        Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets/SocialConnectorTexture/share.png")), File.ReadAllBytes(picture));
        p.Do("pause");
        p.Do("resume");
        Assert.DoesNotContain("Dialog_SNS", p.Show());
    }

    [Fact]
    public void AScreenshotShareHandsOverTheCapturedPicture_AndASecondShareWhileOneRunsIsIgnored()
    {
        using var p = new PlayerSession("--seed 1");
        p.Do("wait 2");
        var output = p.Do("call SocialManager.call_SNS_SS_Default") + p.Do("call SocialManager.call_SNS_Default") + p.Do("wait 1");
        Assert.Single(Regex.Matches(output, @"\[SocialConnector\]").Cast<Match>());
        Assert.Contains("picture=" + Path.Combine(p.DataDir, "PicSNSimg.png") + " (68 bytes)", output);
        Assert.Contains("[SocialConnector] Share text=パズルで遊んでいます！\t", p.Do("call SocialManager.call_SNS_Default") + p.Do("wait 1"));
    }

    [Fact]
    public void TheLeaderboardReportFailsWhileNotSignedIn()
    {
        using var p = new PlayerSession("--seed 1");
        Assert.Contains("PUSH Score NG", p.Do("call SocialGameCenter.ReportScore 1200"));
        var load = Lines(p.Do("call SocialGameCenter.LoadScores"));
        Assert.Contains("Dont Score Load", load);
        Assert.Contains("0", load);
    }

    [Fact]
    public void DebugOpenAllGivesEveryStageThreeStarsAndResetClearsThem()
    {
        using var p = Map("--debug", null, NoGift);
        Assert.DoesNotContain("DebugManager/DebugView", p.Show());
        p.Do("tap DebugManager/Btn_Debug");
        p.Do("tap DebugManager/DebugView/Debug_StageALLOpen");
        p.Do("wait 3");
        Assert.Contains("clickable LevelsMap/Stage2 Star1 Star2 Star3 Clear", Lines(p.Show()));
        Assert.Equal("3", Lines(p.Do("call PrefsManager.Load_LevelStarsCount 100"))[0]);
        p.Do("tap DebugManager/Btn_Debug");
        p.Do("tap DebugManager/DebugView/Debug_StageALLReset");
        p.Do("wait 3");
        Assert.Contains("clickable LevelsMap/Stage2", Lines(p.Show()));
        Assert.Equal("0", Lines(p.Do("call PrefsManager.Load_LevelStarsCount 100"))[0]);
        Assert.Equal("0", Lines(p.Do("call PrefsManager.Load_StageComplete 100"))[0]);
    }

    [Fact]
    public void DebugToolsAddCoinsSpendALifeAndOpenTheVideoDialog()
    {
        using var p = Map("--debug", null, NoGift);
        p.Do("tap DebugManager/Btn_Debug");
        p.Do("tap DebugManager/DebugView/Debug_AddGameCoin");
        p.Do("tap DebugManager/DebugView/Call_Debug_LifeSpend");
        var show = Lines(p.Show());
        Assert.Contains("text Canvas/GUI_Coin: 9000", show);
        Assert.Contains("text Canvas/GUI_Life: 4", show);
        p.Do("tap DebugManager/DebugView/Open_Dialog_AdsMovie");
        Assert.Contains("dialogs: Dialog_AdsMovie(Clone)", Lines(p.Show()));
    }

    [Fact]
    public void DebugWindowClosesOpensChangesSizeAndShowsItsText()
    {
        using var p = Map("--debug", null, NoGift);
        p.Do("call MyDebugView.View_AddText one");
        p.Do("call MyDebugView.View_AddText two");
        Assert.Contains("text MyDebugView/View/Panel/Text: one\\ntwo\\n", Lines(p.Show()));
        p.Do("call MyDebugView.View_NewText three");
        Assert.Contains("text MyDebugView/View/Panel/Text: three\\n", Lines(p.Show()));
        p.Do("tap MyDebugView/Btn_Close");
        var show = Lines(p.Show());
        Assert.Contains("text MyDebugView/Btn_Close/Text: ▼OPEN", show);
        Assert.DoesNotContain(show, l => l.Contains("MyDebugView/View"));
        p.Do("tap MyDebugView/Btn_Close");
        Assert.Contains("text MyDebugView/Btn_Close/Text: ▼CLOSE", Lines(p.Show()));
        p.Do("tap MyDebugView/Btn_WindowSize");
        Assert.Contains("text MyDebugView/Btn_WindowSize/Text: ▼Window：Max", Lines(p.Show()));
        Assert.Equal("(640.0, 900.0)", Lines(p.Do("call MyDebugView.goPanel.transform.sizeDelta"))[0]);
        p.Do("tap MyDebugView/Btn_WindowSize");
        Assert.Equal("(640.0, 300.0)", Lines(p.Do("call MyDebugView.goPanel.transform.sizeDelta"))[0]);
    }

    [Fact]
    public void QuittingFromTheQuitDialogEndsThePlayerAndSavesTheExitTime()
    {
        using var p = Map("", null, NoGift);
        Assert.DoesNotContain("Time.DateOfExit", Prefs(p));
        p.Do("key Escape");
        p.Do("wait 1");
        var output = p.Do("tap " + D + "Dialog_Quit(Clone)/Image/Btn_Quit");
        Assert.Contains("[Quit]", output);
        Assert.Matches(@"string\tTime\.DateOfExit\t\S+", Prefs(p));
    }

    [Fact]
    public void TouchEffectsAppearWhereATouchBeginsAtMostFiveAndGoAway()
    {
        using var p = Map("", null, NoGift);
        for (int i = 0; i < 7; i++) p.Do("swipe 360,640 360,600");
        Assert.Equal("5", Lines(p.Do("call TouchAnimation.ParticleParentObj.transform.childCount"))[0]);
        p.Do("wait 2");
        Assert.Equal("0", Lines(p.Do("call TouchAnimation.ParticleParentObj.transform.childCount"))[0]);
    }

    /// <summary>From the map, stage 1's menu start (help and story already seen) into play, with the tutorial's pages open.</summary>
    static PlayerSession Stage1()
    {
        var p = Map("--seed 3", null, NoGift, "FastHelp.0001=1", "Story.st1_Start=1");
        p.Do("click LevelsMap/Stage1");
        p.Do("wait 1");
        p.Do("tap " + D + "Dialog_MenuPlay(Clone)/Image/Btn_Start");
        p.Do("wait 6");
        return p;
    }

    [Fact]
    public void TheTutorialPagesStopAtTheLastPageAndAtTheFirst()
    {
        using var p = Stage1();
        Assert.Contains("button Tutorial/Btn_Next", p.Show());
        Assert.Equal("tutorial_1 (Sprite)", Lines(p.Do("call Tutorial.image.sprite"))[0]);
        for (int i = 0; i < 4; i++) p.Do("tap Tutorial/Btn_Next");
        Assert.Equal("tutorial_3 (Sprite)", Lines(p.Do("call Tutorial.image.sprite"))[0]);
        for (int i = 0; i < 4; i++) p.Do("tap Tutorial/Btn_Back");
        Assert.Equal("tutorial_1 (Sprite)", Lines(p.Do("call Tutorial.image.sprite"))[0]);
        p.Do("tap Tutorial/Btn_Close");
        Assert.DoesNotContain("Tutorial/", p.Show());
    }

    [Fact]
    public void TheHandMovesAlongAChainThatCanBeMade()
    {
        using var p = Stage1();
        p.Do("tap Tutorial/Btn_Close");
        p.Do("wait 3");
        var seen = new List<string>();
        for (int i = 0; i < 40; i++)
        {
            seen.Add(Lines(p.Do("hand"))[0].Substring(6));
            p.Do("wait 0.1");
        }
        // The hand glides from square to square ("moving" between them) and jumps from the chain's end back to its start.
        int start = Enumerable.Range(1, seen.Count - 1).First(i => seen[i] != "moving" && seen[i - 1] != "moving" && seen[i] != seen[i - 1]);
        var chain = seen.Skip(start).Where(c => c != "moving").Distinct().Take(3).ToArray();
        Assert.Equal(3, chain.Length);
        Assert.Contains("score 0,", p.Do("board"));
        p.Do("drag " + string.Join(" ", chain));
        Assert.Equal("hand: hidden", Lines(p.Do("hand"))[0]);
        p.Do("wait 2");
        Assert.DoesNotContain("score 0,", p.Do("board"));
    }

    [Fact]
    public void SaveScenePlaysItsSoundAndShowsTheClearedStagePicture_AndItsButtonAtOnceInDebugMode()
    {
        using (var p = new PlayerSession("--seed 1"))
        {
            p.Do("wait 2");
            p.Do("call SceneLoadManager.SceneLoad SaveScene false false");
            p.Do("wait 1");
            var show = Lines(p.Show());
            Assert.Contains(show, l => l.StartsWith("sound SE_save_ok: "));
            Assert.DoesNotContain("button Canvas/Button", show);
            Assert.Equal(6, show.Count(l => l.StartsWith("text ClearPanel/Mini")));
            p.Do("call PanelPearent.PanelOpen 3 2");
            show = Lines(p.Show());
            Assert.DoesNotContain(show, l => l.StartsWith("text ClearPanel/Mini1:") || l.StartsWith("text ClearPanel/Mini2:"));
            Assert.Contains("text ClearPanel/Mini3: 3", show);
            Assert.Equal("panel_stg3 (Sprite)", Lines(p.Do("call PanelPearent.Panelimg.sprite"))[0]);
            p.Do("call PanelPearent.PanelOpen 4 9");
            Assert.DoesNotContain("ClearPanel/Mini", p.Show());
            Assert.Equal("panel_stg4 (Sprite)", Lines(p.Do("call PanelPearent.Panelimg.sprite"))[0]);
        }
        using (var p = new PlayerSession("--seed 1 --debug"))
        {
            p.Do("wait 2");
            p.Do("call SceneLoadManager.SceneLoad SaveScene false false");
            p.Do("wait 0.2");
            Assert.Contains("button Canvas/Button", p.Show());
        }
    }
}
