// Stands in for the ad service (nend, Zucks, i-mobile and Adfurikun mixed by rates; FelloPush): it holds the settings
// that AdsWWW fills, starts the ads with them and shows and hides the banners, the native icon, interstitials and the
// reward video as asked, logging each. Static 'instance' (lower case), kept across scenes.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;
    public int AdsDontViewFlg;                        // 0 = show ads; kept in GlobalData.SaveKey_remove_ads
    public GameObject goFelloPush;                    // carries a FelloPush component
    public string webViewUrl;
    public bool MoviReward;                           // the video being played gives its reward
    public int iBannerNumInspector;
    public ClassAdsWWWInfo C_AdsWWWInfo;
    public ClassAdsBanner[] CArr_AdsBanner;
    public ClassAdsInters C_AdsInters;
    bool bAdAwake, bIconView;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        AdsDontViewFlg = PlayerPrefs.GetInt(GlobalData.SaveKey_remove_ads, 0);
    }

    void Start() { GetComponent<AdsWWW>().WWWConnectStart(); }

    /// <summary>Starts the ads with the settings held now; banners asked for before this show from here on.</summary>
    public void AdAwake()
    {
        bAdAwake = true;
        for (int i = 0; i < CArr_AdsBanner.Length; i++)
        {
            var b = CArr_AdsBanner[i].gcAdsBanner.C_AdsDataBanner;
            Debug.Log("[Ads] banner " + (i + 1) + " settings: switch " + b.fSwitchTime + "s, nend " + b.iRateNend + ", zucks " + b.iRateZucks + ", adfuri " + b.iRateAdfuri);
        }
        var n = C_AdsInters.gcAdsInters.C_AdsDataInters;
        Debug.Log("[Ads] interstitial settings: frequency " + n.iFrequency + ", interval " + n.fInterval + "s, nend " + n.iRateNend + ", zucks " + n.iRateZucks + ", im " + n.iRateIm + ", adfuri " + n.iRateAdfuri);
        Debug.Log("[Ads] web view url: " + webViewUrl);
        Debug.Log("[Ads] started" + (0 != AdsDontViewFlg ? ", ads removed" : ""));
        var movie = GetComponent<AdfurikunMovieRewardUtility>();
        movie.setMovieRewardSrcObject(gameObject);
        movie.initializeMovieReward();
        NendAdNative_View(bIconView);
        for (int i = 0; i < CArr_AdsBanner.Length; i++) ctrlShowBanner(i + 1, CArr_AdsBanner[i].gcAdsBanner.bView);
    }

    /// <summary>1 turns every ad off, now and at the next starts.</summary>
    public void Set_AdsView(int flg)
    {
        AdsDontViewFlg = flg;
        PlayerPrefs.SetInt(GlobalData.SaveKey_remove_ads, flg);
        Debug.Log("[Ads] ads " + (0 != flg ? "removed" : "on"));
    }

    public void NendAdNative_View(bool view)
    {
        bIconView = view && 0 == AdsDontViewFlg;
        if (bAdAwake) Debug.Log("[Ads] icon " + (bIconView ? "on" : "off"));
    }

    public void ctrlShowBanner(int number, bool view)
    {
        var banner = CArr_AdsBanner[number - 1].gcAdsBanner;
        banner.bView = view && 0 == AdsDontViewFlg;
        if (!bAdAwake) return;
        Debug.Log("[Ads] banner " + number + " " + (banner.bView ? "on" : "off"));
        if (banner.bView) banner.GetComponent<ZucksAdNetworkBanner>().Show();
        else banner.GetComponent<ZucksAdNetworkBanner>().Hide();
    }

    public void ctrlShowInters(bool flag, float value)
    {
        if (!bAdAwake || 0 != AdsDontViewFlg) return;
        Debug.Log("[Ads] interstitial (" + flag + ", " + value + ")");
        C_AdsInters.gcAdsInters.GetComponent<ZucksAdNetworkInterstitial>().ShowInterstitial();
    }

    public bool CheckShowVideo() => GetComponent<AdfurikunMovieRewardUtility>().isPreparedMovieReward();

    public void ctrlShowVideo_OnReward()
    {
        MoviReward = true;
        Debug.Log("[Ads] reward video");
        GetComponent<AdfurikunMovieRewardUtility>().playMovieReward();
    }

    public void ReloadMovie()
    {
        MoviReward = false;
        GetComponent<AdfurikunMovieRewardUtility>().initializeMovieReward();
    }

    // Holder types: names are placeholders, only the member paths are known.
    [Serializable] public class ClassAdsWWWInfo { public string URL; public string Ver; public string Setting; public bool bModeDev; public float fTimeOut; }
    [Serializable] public class ClassAdsBanner { public AdsBannerController gcAdsBanner; }
    [Serializable] public class ClassAdsInters { public AdsIntersController gcAdsInters; }
    public class AdsBannerController : MonoBehaviour { public AdsDataBanner C_AdsDataBanner; public bool bView; }
    public class AdsIntersController : MonoBehaviour { public AdsDataInters C_AdsDataInters; }
    [Serializable] public class AdsDataBanner { public float fSwitchTime; public int iRateNend; public int iRateZucks; public int iRateAdfuri; }
    [Serializable] public class AdsDataInters { public int iFrequency; public float fInterval; public int iRateNend; public int iRateZucks; public int iRateIm; public int iRateAdfuri; }
}
