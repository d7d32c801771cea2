/*
 * Fetches the ad configuration at startup and applies it to AdsManager before calling AdAwake.
 * scWWWConnectStart first requests a version number and compares it with the one cached in
 * PlayerPrefs, which keeps separate keys for dev and release mode. An equal or older server
 * version, or an unreachable server with a cached version, makes it read the settings JSON from
 * the temporary cache; otherwise it downloads the JSON, caches the file and stores the new
 * version. The parsed entries then fill banner, interstitial and web view settings. Every wait
 * goes through ResponceCheckForTimeOutWWW.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;

public class AdsWWW : MonoBehaviour {

	public bool bDebugLog = false;

	/// <summary>
	/// Polls once per frame until the request finishes or fTimeOut seconds pass; it does not cancel
	/// the request, so callers test isDone afterwards to tell a timeout from completion.
	/// </summary>
	IEnumerator ResponceCheckForTimeOutWWW (WWW www, float fTimeOut) {
		float fRequestTime = Time.time;
		while (!www.isDone)
		{
			if (Time.time - fRequestTime < fTimeOut)
				yield return null;
			else
			{
				break;
			}
		}
		yield return null;
	}

	public void WWWConnectStart () {
		if (bDebugLog) {
			Debug.Log ("WWWConnectStart");

			// With debug logging on, the cached version numbers are deleted, so the cached version
			// reads as 0 and any higher server version forces a download.
			PlayerPrefs.DeleteKey ("AdsVer_AndroidDev");
			PlayerPrefs.DeleteKey ("AdsVer_iOSDev");
			PlayerPrefs.DeleteKey ("AdsVer_AndroidPub");
			PlayerPrefs.DeleteKey ("AdsVer_iOSPub");
		}
		StartCoroutine ("scWWWConnectStart");
	}

	IEnumerator scWWWConnectStart () {
		string strAdsParse = null;
		List<WWWAdsData> adsList = new List<WWWAdsData>();

		if (bDebugLog) {
			Debug.Log ("Ver ConnectURL => " + AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Ver);
		}

		WWW wwwVer = new WWW (AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Ver);
		int iFileVer = 0;

		if (AdsManager.instance.C_AdsWWWInfo.bModeDev) {
			iFileVer = PlayerPrefs.GetInt ("AdsVer_AndroidDev", 0);
		} else {
			iFileVer = PlayerPrefs.GetInt ("AdsVer_AndroidPub", 0);
		}

		if (bDebugLog) {
			Debug.Log ("iFileVer => " + iFileVer);
		}

		//---------------
		// バージョンチェック
		//---------------
		bool bChkLocal = false;
		bool bFileLoad = false;
		// Stays the cached version unless the server answers with its own.
		int iSrvVer = iFileVer;
		yield return StartCoroutine (ResponceCheckForTimeOutWWW (wwwVer, AdsManager.instance.C_AdsWWWInfo.fTimeOut));
		// A request that errored or timed out counts as a failure; with no cached version there is
		// nothing to fall back on, so ads start with their existing settings.
		if (wwwVer.error != null || !wwwVer.isDone) {
			if (bDebugLog) {
				Debug.Log ("Ver Connect Failded");
			}

			if (0 == iFileVer) {
				AdsManager.instance.AdAwake();
				yield break;
			} else {
				bChkLocal = true;
			}
		} else {
			if (bDebugLog) {
				Debug.Log ("Ver Connect Success");
			}

			iSrvVer = int.Parse (wwwVer.text);
			// Example: with 3 cached, a server answer of 3 reuses the local file, while 5
			// downloads the JSON and later caches 5.
			if (iSrvVer <= iFileVer) {
				if (bDebugLog) {
					Debug.Log ("Local Success Start");
				}
				bChkLocal = true;
			}
		}

		//---------------
		// Json取得
		//---------------
		WWW www;

		//---------------
		// ローカルファイルが使用可能な場合は読み込み
		//---------------
		if (bChkLocal) {
			if (bDebugLog) {
				Debug.Log ("Local FilePath => file://" + Application.temporaryCachePath + "/" + AdsManager.instance.C_AdsWWWInfo.Setting);
			}

			www = new WWW ("file://" + Application.temporaryCachePath + "/" + AdsManager.instance.C_AdsWWWInfo.Setting);
			
			yield return StartCoroutine( ResponceCheckForTimeOutWWW(www, AdsManager.instance.C_AdsWWWInfo.fTimeOut) );
			// A failed local read leaves bFileLoad false, so the download below runs as a
			// fallback.
			if(www.error != null || !www.isDone)
			{
				if (bDebugLog) {
					Debug.Log ("Local Connect Failed");
				}
				bFileLoad = false;
			}
			else
			{
				if (bDebugLog) {
					Debug.Log ("Local Connect Success");
				}

				bFileLoad = true;

				strAdsParse = www.text;
				
				if (bDebugLog) {
					Debug.Log (strAdsParse);
				}
			}
		}

		//---------------
		// ローカルファイル読み込み失敗したらWWW通信
		//---------------
		if (false == bFileLoad) {
			if (bDebugLog) {
				Debug.Log ("Json ConnectURL => " + AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Setting);
			}

			www = new WWW (AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Setting);
			
			yield return StartCoroutine (ResponceCheckForTimeOutWWW (www, AdsManager.instance.C_AdsWWWInfo.fTimeOut));
			if (www.error != null || !www.isDone) {
				if (bDebugLog) {
					Debug.Log ("Json Connect Failed");
				}
				AdsManager.instance.AdAwake();
				yield break;
			}

			if (bDebugLog) {
				Debug.Log ("Json Connect Success");
			}
			
			// The file is saved in the temporary cache for later local reads; the version is
			// stored only after this write.
			File.WriteAllBytes (Application.temporaryCachePath + "/" + Path.GetFileName (www.url), www.bytes);

			strAdsParse = www.text;
			
			if (bDebugLog) {
				Debug.Log (strAdsParse);
			}

			if (AdsManager.instance.C_AdsWWWInfo.bModeDev) {
				PlayerPrefs.SetInt ("AdsVer_AndroidDev", iSrvVer);
			} else {
				PlayerPrefs.SetInt ("AdsVer_AndroidPub", iSrvVer);
			}

			PlayerPrefs.Save ();
		}

		//---------------
		// ローカル、WWW通信どちらでもデータ解析
		//---------------
		// JSONデータ解析
		var json_data = JsonMapper.ToObject<WWWAdsData[]>(strAdsParse);
		// The JSON must be an array of WWWAdsData objects; entries with other adType values are
		// ignored.
		adsList.AddRange(json_data);

		int iNum = 0;

		for (int i = 0; i < adsList.Count; i++) {
			WWWAdsData C_adsData = adsList[i];
			
			switch (C_adsData.adType) {
			case "banner":
				iNum = C_adsData.number;
				
				// number is 1-based: 1 writes CArr_AdsBanner[0], and numbers above
				// iBannerNumInspector are skipped.
				if (iNum <= AdsManager.instance.iBannerNumInspector) {
					Debug.Log ("C_adsData.iRateNend:: " + C_adsData.rateNend);
					Debug.Log ("C_adsData.iRateZucks:: " + C_adsData.rateZucks);
					Debug.Log ("C_adsData.rateAdfuri:: " + C_adsData.rateAdfuri);

					AdsManager.instance.CArr_AdsBanner [iNum - 1].gcAdsBanner.C_AdsDataBanner.fSwitchTime = (float)C_adsData.switchTime;
					AdsManager.instance.CArr_AdsBanner [iNum - 1].gcAdsBanner.C_AdsDataBanner.iRateNend = C_adsData.rateNend;
					AdsManager.instance.CArr_AdsBanner [iNum - 1].gcAdsBanner.C_AdsDataBanner.iRateZucks = C_adsData.rateZucks;
					AdsManager.instance.CArr_AdsBanner [iNum - 1].gcAdsBanner.C_AdsDataBanner.iRateAdfuri = C_adsData.rateAdfuri;
				}
				
				break;
				
			case "inters":
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iFrequency = C_adsData.frequency;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.fInterval = (float)C_adsData.interval;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateNend = C_adsData.rateNend;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateZucks = C_adsData.rateZucks;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateIm = C_adsData.rateIm;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateAdfuri = C_adsData.rateAdfuri;
				
				break;

			case "webView":
				AdsManager.instance.webViewUrl = C_adsData.webViewUrl;
				
				break;
			}
		}
		
		// Both early exits and this normal end call AdAwake, so ads start even when loading fails.
		AdsManager.instance.AdAwake();
	}
}
