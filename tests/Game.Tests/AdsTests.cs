/*
 * Drives the game through PlayerSession, which takes arguments and a data folder and answers
 * commands such as wait, tap and click with the log they produced, and through InProcess for
 * checks on live objects. Several tests edit a temporary copy of the served ads folder, point the
 * game at it with --ads-dir, and assert on the [Ads] lines. Settings downloaded on one start land
 * in the data folder's cache, so a later start given the same folder shows what the cache holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>Ads: the settings from the ad server and their cache, banners by scene, the reward video, remove-ads, the web view.</summary>
public class AdsTests
{
    /// <summary>
    /// Banner 1 as set by the served AdsSetting.json; seeing it in a log shows the served settings
    /// are in use, downloaded or cached.
    /// </summary>
    const string Served = "[Ads] banner 1 settings: switch 30s, nend 50, zucks 30, adfuri 20";
    /// <summary>
    /// The same line for the built-in settings the game starts with when neither server nor cache
    /// gives any.
    /// </summary>
    const string BuiltIn = "[Ads] banner 1 settings: switch 30s, nend 100, zucks 0, adfuri 0";

    /// <summary>A copy of the served folder that a test may change.</summary>
    static string AdsDir()
    {
        // A new folder per call, so a test that edits its copy leaves the served folder and other
        // tests untouched.
        var dir = Path.Combine(Path.GetTempPath(), "ads-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        foreach (var f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ads")))
            File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
        return dir;
    }

    static string Start(string args, string data)
    {
        using (var p = new PlayerSession(args, data)) return p.Do("wait 3");
    }

    [Fact]
    public void FirstStartDownloadsAndCaches_SecondStartWithoutServerReadsCache()
    {
        // Not in a using block: first.DataDir is still read after Dispose, to check the cache and
        // to start again on it.
        var first = new PlayerSession();
        var log = first.Do("wait 3");
        first.Dispose();
        Assert.Contains(Served, log);
        Assert.Contains("[Ads] banner 2 settings: switch 45s, nend 0, zucks 70, adfuri 30", log);
        Assert.Contains("[Ads] interstitial settings: frequency 3, interval 60s, nend 40, zucks 30, im 10, adfuri 20", log);
        Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ads", "AdsSetting.json")),
            File.ReadAllText(Path.Combine(first.DataDir, "cache", "AdsSetting.json")));

        // No server this time, so the served settings appearing here must come from the cache the
        // first start wrote.
        log = Start("--no-ads-server", first.DataDir);
        Assert.Contains(Served, log);
        Assert.Contains("[Ads] started", log);
    }

    [Fact]
    public void OnlyARaisedVersionIsDownloadedAgain()
    {
        var dir = AdsDir();
        var data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Assert.Contains(Served, Start("--ads-dir " + dir, data));
        var json = Path.Combine(dir, "AdsSetting.json");
        // Changes banner 1's nend rate without touching AdsVer.txt, so the next start still
        // reports nend 50 from the cache.
        File.WriteAllText(json, File.ReadAllText(json).Replace("\"rateNend\": 50", "\"rateNend\": 10"));
        var log = Start("--ads-dir " + dir, data);
        Assert.Contains(Served, log);

        // With the served version raised to 2 the next start downloads again: the log shows nend
        // 10 and the cache holds the edited rate.
        File.WriteAllText(Path.Combine(dir, "AdsVer.txt"), "2");
        Assert.Contains("[Ads] banner 1 settings: switch 30s, nend 10, zucks 30, adfuri 20", Start("--ads-dir " + dir, data));
        Assert.Contains("\"rateNend\": 10", File.ReadAllText(Path.Combine(data, "cache", "AdsSetting.json")));
    }

    /// <summary>The last state the ad service logged for the icon and both banners.</summary>
    static string Banners(string log)
    {
        var lines = log.Replace("\r", "").Split('\n');
        // For each prefix takes the last line that is not a settings line and cuts the six
        // characters "[Ads] ", e.g. "[Ads] banner 2 off" gives "banner 2 off"; Last throws when
        // the log holds no state line for one of the three.
        return string.Join(", ", new[] { "[Ads] icon ", "[Ads] banner 1 ", "[Ads] banner 2 " }
            .Select(k => lines.Last(l => l.StartsWith(k) && !l.Contains("settings")).Substring(6)));
    }

    const string Dialogs = "tap Canvas/Dialog_Manager/";

    /// <summary>From the title to the map, past the first visit's present.</summary>
    static string ToMap(PlayerSession p)
    {
        var log = p.Do("wait 3") + p.Do("tap Canvas/Start") + p.Do("wait 4");
        return log + p.Do(Dialogs + "Dialog_ItemGet_FirstGame(Clone)/Image/Btn_Close") + p.Do("wait 1");
    }

    [Fact]
    public void BannersFollowTheScenes()
    {
        using (var p = new PlayerSession("--seed 4"))
        {
            Assert.Equal("icon off, banner 1 on, banner 2 off", Banners(p.Do("wait 3")));
            Assert.Equal("icon on, banner 1 on, banner 2 off", Banners(ToMap(p)));
            // The first Stage1 click opens the help dialog; once it is closed, a second click
            // opens Dialog_MenuPlay, whose Start leads to the story scene.
            p.Do("click LevelsMap/Stage1");
            p.Do(Dialogs + "Dialog_Help(Clone)/Image/Btn_Close");
            p.Do("wait 1");
            p.Do("click LevelsMap/Stage1");
            p.Do(Dialogs + "Dialog_MenuPlay(Clone)/Image/Btn_Start");
            var story = p.Do("wait 5");
            Assert.Contains("loaded scene AdvScene", story);
            Assert.Equal("icon off, banner 1 on, banner 2 off", Banners(story));
            p.Do("tap Canvas/MessageBox/Skip");
            var game = p.Do("wait 5");
            Assert.Contains("loaded scene GameScene", game);
            Assert.Equal("icon off, banner 1 off, banner 2 off", Banners(game));
        }
    }

    /// <summary>The save scene, reached after a cleared stage, shows the second banner only.</summary>
    [Fact]
    public void TheSaveSceneShowsTheSecondBannerOnly() => InProcess.Run(() =>
    {
        // Lets the game start in this process, asks SceneLoadManager for SaveScene, then runs
        // again so that scene is active.
        Engine.Run(2);
        SingletonMB<SceneLoadManager>.Instance.SceneLoad("SaveScene", false, false);
        Engine.Run(2);
        Assert.Equal("SaveScene", Engine.ActiveSceneName);
        Assert.False(AdsManager.instance.CArr_AdsBanner[0].gcAdsBanner.bView);
        Assert.True(AdsManager.instance.CArr_AdsBanner[1].gcAdsBanner.bView);
    });

    /// <summary>Clicks stage 2 and closes its menu, that many times.</summary>
    static void CloseTheMenu(PlayerSession p, int times)
    {
        for (int i = 0; i < times; i++)
        {
            p.Do("click LevelsMap/Stage2");
            Assert.Contains("dialogs: Dialog_MenuPlay(Clone)", p.Show());
            p.Do(Dialogs + "Dialog_MenuPlay(Clone)/Image/Btn_Close");
            p.Do("wait 1");
        }
    }

    /// <summary>The first menu of a run skips the video check (Fast_GamePlay); the next three count as plays.</summary>
    [Fact]
    public void AfterThreePlaysTheMapOffersTheVideoWhoseRewardIsOneCoin()
    {
        using (var p = new PlayerSession("--seed 4", PlayerSession.SaveWith(PlayerSession.Cleared(1))))
        {
            ToMap(p);
            // Four closed menus: the first skips the check and three count as plays, so the fifth
            // Stage2 click brings the video offer instead of the menu.
            CloseTheMenu(p, 4);
            p.Do("click LevelsMap/Stage2");
            var screen = p.Show();
            Assert.Contains("dialogs: Dialog_AdsMovie(Clone)", screen);
            // Ten coins before the video and 11 after it, so the reward is one coin.
            Assert.Contains("GUI_Coin: 10", screen);
            Assert.Contains("[Adfurikun] video playing", p.Do(Dialogs + "Dialog_AdsMovie(Clone)/Image/Btn_Play"));
            Assert.Contains("[Adfurikun] video finished", p.Do("wait 4"));
            screen = p.Show();
            Assert.Contains("dialogs: Dialog_ItemGet(Clone)", screen);
            Assert.Contains("GUI_Coin: 11", screen);
        }
    }

    /// <summary>The same roll with no video ready (the ads never started: a bad version text) opens the menu.</summary>
    [Fact]
    public void WithNoVideoReadyTheRollOpensTheMenu()
    {
        var dir = AdsDir();
        // "v2" is no number, so the version check stops and the ads never start.
        File.WriteAllText(Path.Combine(dir, "AdsVer.txt"), "v2");
        using (var p = new PlayerSession("--seed 4 --ads-dir " + dir, PlayerSession.SaveWith(PlayerSession.Cleared(1))))
        {
            ToMap(p);
            // Five passes: the fifth click is the one that offers the video in the test above, and
            // here it must open Dialog_MenuPlay.
            CloseTheMenu(p, 5);
        }
    }

    [Fact]
    public void RemovedAdsStayOffAfterARestart()
    {
        // Shared by the in-process purchase and the later PlayerSession, so the removal is checked
        // after a restart.
        var data = Path.Combine(Path.GetTempPath(), "ads-test-" + Guid.NewGuid().ToString("N"));
        InProcess.Run(() =>
        {
            InProcess.InMap();
            InProcess.Do("tap Canvas/Btn_PaidShop");
            Engine.Run(1);
            PurchaseManager.Approved = "remove_ads";   // the test's own approval; the billing stand-in declines all else
            var bought = InProcess.Do("tap Canvas/Dialog_Manager/Dialog_PaidShop(Clone)/Image/Shop/Scroll_Pealent/ItemList_ALL/remove_ads/Button") + InProcess.Do("wait 1");
            Assert.Contains("[Ads] ads removed", bought);
            Assert.Equal("icon off, banner 1 off, banner 2 off", Banners(bought));
        }, "--data", data);
        using (var p = new PlayerSession("", data))
        {
            var log = p.Do("wait 3");
            Assert.Contains("[Ads] started, ads removed", log);
            Assert.Equal("icon off, banner 1 off, banner 2 off", Banners(log));
            p.Do("tap Canvas/Start");
            Assert.Equal("icon off, banner 1 off, banner 2 off", Banners(p.Do("wait 4")));
        }
    }

    [Fact]
    public void TheTitlesWebViewOpensAtTheServedUrlAndCloses()
    {
        using (var p = new PlayerSession())
        {
            // Nothing of the web view within 5.5 seconds; within the next 2 it loads the served
            // page and shows.
            Assert.DoesNotContain("[WebView]", p.Do("wait 5.5"));
            var log = p.Do("wait 2");
            Assert.Contains("[WebView] load http://127.0.0.1/telvovo/index.html", log);
            Assert.Contains("[WebView] visible", log);
            Assert.Contains("button Telvovo_Canvas/Button", p.Show());
            Assert.Contains("[WebView] hidden", p.Do("tap Telvovo_Canvas/Button"));
            Assert.DoesNotContain("Telvovo_Canvas", p.Show());
        }
    }

    [Fact]
    public void WithoutServerOrCacheTheBuiltInSettingsStart()
    {
        var log = Start("--no-ads-server", null);
        Assert.Contains(BuiltIn, log);
        Assert.Contains("[Ads] started", log);
    }

    [Fact]
    public void ASilentServerTimesOutAndTheBuiltInSettingsStart()
    {
        // Port 0 lets the system pick a free port; the listener never accepts or answers, so the
        // game's request to it gets no reply.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            using (var p = new PlayerSession("--no-ads-server --ads-port " + ((IPEndPoint)silent.LocalEndpoint).Port))
            {
                // No start by 2.5 seconds, but one second later the built-in settings have
                // started, so the game gives up on the silent server within that window.
                Assert.DoesNotContain("[Ads] started", p.Do("wait 2.5"));
                var log = p.Do("wait 1");
                Assert.Contains(BuiltIn, log);
                Assert.Contains("[Ads] started", log);
            }
        }
        finally { silent.Stop(); }
    }

    [Fact]
    public void AFailedVersionCheckWithItsCacheFileGoneDownloadsTheSettingsAndStarts()
    {
        var dir = AdsDir();
        File.Delete(Path.Combine(dir, "AdsVer.txt"));
        // The save claims version 1, but the new data folder holds no cached settings, so the game
        // downloads them anyway.
        var log = Start("--ads-dir " + dir, PlayerSession.SaveWith("AdsVer_AndroidPub=1"));
        Assert.Contains(Served, log);
        Assert.Contains("[Ads] started", log);
    }

    [Fact]
    public void ABannerNumberPastTheInspectorCountIsSkipped()
    {
        var dir = AdsDir();
        var json = Path.Combine(dir, "AdsSetting.json");
        // Renumbers banner 2's entry to 3, past the two banners in the inspector, so that entry is
        // skipped and banner 2 keeps the built-in settings while banner 1 still takes the served
        // ones.
        File.WriteAllText(json, File.ReadAllText(json).Replace("\"number\": 2", "\"number\": 3"));
        var log = Start("--ads-dir " + dir, null);
        Assert.Contains(Served, log);
        Assert.Contains("[Ads] banner 2 settings: switch 30s, nend 100, zucks 0, adfuri 0", log);
        Assert.Contains("[Ads] started", log);
    }

    [Fact]
    public void ABadVersionTextStopsTheCheckAndCachesNothing()
    {
        var dir = AdsDir();
        File.WriteAllText(Path.Combine(dir, "AdsVer.txt"), "v2");
        using (var p = new PlayerSession("--ads-dir " + dir))
        {
            var log = p.Do("wait 3");
            // The failed parse of "v2" shows in the log as a FormatException, and the service
            // never starts.
            Assert.Contains("FormatException", log);
            Assert.DoesNotContain("[Ads] started", log);
            Assert.False(File.Exists(Path.Combine(p.DataDir, "cache", "AdsSetting.json")));
        }
    }
}
