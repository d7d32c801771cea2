using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// The ads: the ad settings server (started unless --no-ads-server; --ads-dir DIR serves another folder than the output's
/// ads/, --ads-port N listens on a fixed port), the init scene's AdsManager object pointed at it, the Dialog_AdsMovie
/// prefab and the title's Telvovo_Canvas with greeWebView.
/// </summary>
public static class AdsPrefabs
{
    static int port;

    public static void Register()
    {
        Program.OnStart.Add(() =>
        {
            port = int.Parse(Program.Option("ads-port", "0"));
            if (!Program.Flag("no-ads-server"))
            {
                var server = new AdsServer(Path.GetFullPath(Program.Option("ads-dir", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ads"))), port);
                port = server.Port;
                Program.OnExit.Add(server.Dispose);
            }
            else if (port == 0)
            {
                // Nothing listens here: the settings request is refused as with the server down.
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
        });
        Make.Prefab("Dialog/Dialog_AdsMovie", () =>
        {
            var d = Make.Dialog<Dialog_AdsMovie>("Dialog_AdsMovie");
            var image = Make.Image(d.transform, "Image").transform;
            Make.Text(image, "Text", "動画を見てコインをもらおう！");
            Make.Button(image, "Btn_Play", d, "Call_MoviePlay");
            Make.Button(image, "Btn_Close", d, "Call_DialogCloas");
            return d.gameObject;
        });
    }

    /// <summary>The AdsManager object of the init scene with its built-in settings, used when the server and cache fail.</summary>
    public static GameObject Manager()
    {
        var g = Make.Go("AdsManager", null, typeof(AdsWWW), typeof(AdsViewSeting), typeof(VideoReward), typeof(AdfurikunMovieRewardUtility));
        var m = g.AddComponent<AdsManager>();
        m.C_AdsWWWInfo = new AdsManager.ClassAdsWWWInfo { URL = "http://127.0.0.1:" + port + "/", Ver = "AdsVer.txt", Setting = "AdsSetting.json", fTimeOut = 3f };
        m.iBannerNumInspector = 2;
        m.CArr_AdsBanner = new[] { Banner(g, 1), Banner(g, 2) };
        var inters = Make.Go("Inters", g.transform, typeof(ZucksAdStartShowInterstitial)).AddComponent<AdsManager.AdsIntersController>();
        inters.C_AdsDataInters = new AdsManager.AdsDataInters { iFrequency = 1, fInterval = 60f, iRateNend = 100 };
        m.C_AdsInters = new AdsManager.ClassAdsInters { gcAdsInters = inters };
        m.goFelloPush = Make.Go("FelloPush", g.transform, typeof(FelloPush));
        return g;
    }

    static AdsManager.ClassAdsBanner Banner(GameObject g, int number)
    {
        var c = Make.Go("Banner" + number, g.transform, typeof(ZucksAdStartShowRelativeBanner)).AddComponent<AdsManager.AdsBannerController>();
        c.C_AdsDataBanner = new AdsManager.AdsDataBanner { fSwitchTime = 30f, iRateNend = 100 };
        return new AdsManager.ClassAdsBanner { gcAdsBanner = c };
    }

    /// <summary>The title's Telvovo_Canvas: greeWebView, and the frame and close button it shows with the web view.</summary>
    public static GameObject WebView()
    {
        var c = Make.UI("Telvovo_Canvas", null);
        var w = c.AddComponent<greeWebView>();
        Make.Image(c.transform, "Image").gameObject.SetActive(false);
        Make.Button(c.transform, "Button", w, "closeWebview").gameObject.SetActive(false);
        return c;
    }
}
