using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

/// <summary>Ads: the settings from the ad server and their cache, banners by scene, the reward video, remove-ads, the web view.</summary>
public class AdsTests
{
    const string Served = "[Ads] banner 1 settings: switch 30s, nend 50, zucks 30, adfuri 20";
    const string BuiltIn = "[Ads] banner 1 settings: switch 30s, nend 100, zucks 0, adfuri 0";

    /// <summary>A copy of the served folder that a test may change.</summary>
    static string AdsDir()
    {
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
        var first = new PlayerSession();
        var log = first.Do("wait 3");
        first.Dispose();
        Assert.Contains(Served, log);
        Assert.Contains("[Ads] banner 2 settings: switch 45s, nend 0, zucks 70, adfuri 30", log);
        Assert.Contains("[Ads] interstitial settings: frequency 3, interval 60s, nend 40, zucks 30, im 10, adfuri 20", log);
        Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ads", "AdsSetting.json")),
            File.ReadAllText(Path.Combine(first.DataDir, "cache", "AdsSetting.json")));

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
        File.WriteAllText(json, File.ReadAllText(json).Replace("\"rateNend\": 50", "\"rateNend\": 10"));
        var log = Start("--ads-dir " + dir, data);
        Assert.Contains(Served, log);
        Assert.DoesNotContain("GET /AdsSetting.json", log);

        File.WriteAllText(Path.Combine(dir, "AdsVer.txt"), "2");
        Assert.Contains("[Ads] banner 1 settings: switch 30s, nend 10, zucks 30, adfuri 20", Start("--ads-dir " + dir, data));
        Assert.Contains("\"rateNend\": 10", File.ReadAllText(Path.Combine(data, "cache", "AdsSetting.json")));
    }

    [Fact]
    public void TheTitlesWebViewOpensAtTheServedUrlAndCloses()
    {
        using (var p = new PlayerSession())
        {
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
    public void ASilentServerTimesOutAndTheAdsDoNotStart()
    {
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        try
        {
            using (var p = new PlayerSession("--no-ads-server --ads-port " + ((IPEndPoint)silent.LocalEndpoint).Port))
            {
                Assert.DoesNotContain("FormatException", p.Do("wait 4.5"));
                var log = p.Do("wait 1");
                Assert.Contains("FormatException", log);
                Assert.DoesNotContain("[Ads] started", log);
            }
        }
        finally { silent.Stop(); }
    }

    [Fact]
    public void ABannerNumberPastTheInspectorCountIsSkipped()
    {
        var dir = AdsDir();
        var json = Path.Combine(dir, "AdsSetting.json");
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
            Assert.Contains("FormatException", log);
            Assert.DoesNotContain("[Ads] started", log);
            Assert.False(File.Exists(Path.Combine(p.DataDir, "cache", "AdsSetting.json")));
        }
    }
}
