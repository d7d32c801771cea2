using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Static 'instance' (lower case). Base not constrained; must persist across scenes.
public class AdsManager : UnityEngine.MonoBehaviour
{
    public static AdsManager instance;
    public int AdsDontViewFlg;                        // 0 = show ads
    public UnityEngine.GameObject goFelloPush;        // carries a FelloPush component
    public string webViewUrl;
    public bool MoviReward;
    public int iBannerNumInspector;
    public ClassAdsWWWInfo C_AdsWWWInfo;
    public ClassAdsBanner[] CArr_AdsBanner;
    public ClassAdsInters C_AdsInters;
    public void AdAwake() { }
    public void Set_AdsView(int flg) { }
    public void NendAdNative_View(bool view) { }
    public void ctrlShowBanner(int number, bool view) { }
    public void ctrlShowInters(bool flag, float value) { }   // called with (false, 9999) and (false, 9999f)
    public bool CheckShowVideo() => throw null;
    public void ctrlShowVideo_OnReward() { }
    public void ReloadMovie() { }

    // Holder types: names are placeholders, only the member paths are known.
    [Serializable] public class ClassAdsWWWInfo { public string URL; public string Ver; public string Setting; public bool bModeDev; public float fTimeOut; }
    [Serializable] public class ClassAdsBanner { public AdsBannerController gcAdsBanner; }
    [Serializable] public class ClassAdsInters { public AdsIntersController gcAdsInters; }
    public class AdsBannerController : UnityEngine.MonoBehaviour { public AdsDataBanner C_AdsDataBanner; }
    public class AdsIntersController : UnityEngine.MonoBehaviour { public AdsDataInters C_AdsDataInters; }
    [Serializable] public class AdsDataBanner { public float fSwitchTime; public int iRateNend; public int iRateZucks; public int iRateAdfuri; }
    [Serializable] public class AdsDataInters { public int iFrequency; public float fInterval; public int iRateNend; public int iRateZucks; public int iRateIm; public int iRateAdfuri; }
}
