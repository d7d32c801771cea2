/*
 * Decides which ads are visible for the current scene and pushes that choice to AdsManager.
 * Ads_SceneRefresh restarts a short delayed coroutine, which hides everything when AdsManager
 * reports ads disabled and otherwise picks banner and icon flags by scene name. InitadsView stores
 * those flags and adsView applies them. Awake registers the first instance as the static Instance
 * and computes the tall-screen flag once. OnApplicationPause works with ShowIntersView, which
 * other code sets, to decide whether to call ctrlShowInters on resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//========================
//
// 広告の表示切替管理
//
//========================
public class AdsViewSeting : MonoBehaviour {
	public	bool				ApplicationPauseAdView = true;
	private static AdsViewSeting myInstance;

	// AndroidIcon広告（Native）サイズ
	[HideInInspector]
	public bool					AdsIconDisplaySizeViewFlg = false;

	private bool				ApplicationPauseFLg = false;
	[HideInInspector]
	public bool					ShowIntersView = false;

	// 外部から呼ぶ用
	private bool				Banner_1 = false;
	private bool				Banner_2 = false;
	private bool				Banner_3 = false;
	private bool				Icon_1 = false;

	public static AdsViewSeting Instance {
		get {
			return myInstance;
		}
	}

	//===============
	// 初回のみ
	//===============
	void Awake () {
		// Only the first instance registers itself and computes the screen flag; a later instance
		// leaves Instance pointing at the first.
		if (null == myInstance) {
			myInstance = this;
		
			AdsIconDisplaySizeRatio ();
		}
	}


	//=================================
	// シーン変更時、広告表示の有効判定
	//=================================
	public void Ads_SceneRefresh ()
	{
		// Stopping by name before starting means repeated refreshes restart the delay, so only the
		// latest one applies its settings; stopping by string only affects coroutines started by
		// string, as here.
		StopCoroutine ("LoadSceneAds");
		StartCoroutine ("LoadSceneAds");
	}

	IEnumerator LoadSceneAds()
	{
		yield return new WaitForSeconds (0.1f);

		if (0 != AdsManager.instance.AdsDontViewFlg) {
			// 広告表示を切る
			InitadsView (false, false, false);

			yield break;
		}

		// Scene names not listed here, and LoadScene, leave the current ad state as it is.
		switch (SingletonMB<SceneLoadManager>.Instance.GetSceneName) {
		case "TitleScene":
			// 広告表示を切り替える
			InitadsView (true, false, false);
			break;
		
		case "MapScene":
			// 広告表示を切り替える
			InitadsView (true, false, true);
			break;
		
		case "AdvScene":
			// 広告表示を切り替える
			InitadsView (true, false, false);
			break;
		
		case "GameScene":
			// 広告表示を切る
			InitadsView (false, false, false);
			break;
		
		case "SaveScene":
			// 広告表示を切り替える
			InitadsView (false, true, false);
			break;
		
		case "LoadScene":
			break;
		}
	}

	//====================
	// 広告初期化
	//====================
	public void InitadsView (bool mBanner_1, bool mBanner_2, bool mIcon_1)
	{

		Banner_1 = mBanner_1;
		Banner_2 = mBanner_2;
		Icon_1 = mIcon_1;

		adsView ();
	}

	//===========
	// 広告表示
	//===========
	public void adsView ()
	{
		// A null anywhere along AdsManager.instance is caught and logged, so a missing ad manager
		// does not stop the caller.
		try {
			AdsManager.instance.NendAdNative_View (Icon_1);

			AdsManager.instance.ctrlShowBanner (1, Banner_1);
			AdsManager.instance.ctrlShowBanner (2, Banner_2);
		} catch (NullReferenceException exc) {
			Debug.Log ("ERROR NullReferenceException >> " + exc);
		}
	}

	//===========
	// 広告非表示
	//===========
	public void adsDontView ()
	{
		try {
			AdsManager.instance.NendAdNative_View (false);

			AdsManager.instance.ctrlShowBanner (1, false);
			AdsManager.instance.ctrlShowBanner (2, false);
		} catch (NullReferenceException exc) {
			Debug.Log ("ERROR NullReferenceException >> " + exc);
		}
	}

	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	// バグ回避のための仕様
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	//==============================
	// pauseのON/OFF用
	//==============================
	void OnApplicationPause (bool pauseStatus) {
		// ApplicationPauseAdViewがfalseであれば通過しない
		if(!ApplicationPauseAdView)
		{
			return;
		}

		if (pauseStatus) {
			// ポーズを掛ける

			ApplicationPauseFLg = true;
		}else{
			// ポーズ解除
			try {
				// インタースティシャル表示中のバグ対策
				if(ApplicationPauseFLg && !ShowIntersView)
				{
					ApplicationPauseFLg = false;
					AdsManager.instance.ctrlShowInters (false, 9999f);
				}else{
					ApplicationPauseFLg = false;
					ShowIntersView = false;
				}
			} catch (NullReferenceException exc){
				Debug.Log("ERROR NullReferenceException >> "+exc);
			}
		}
	}

	//===============
	// 端末倍率
	//===============
	private void AdsIconDisplaySizeRatio ()
	{
		//----------
		// 最大公約数を求める
		//----------
		float	gcd = GreatestCommonDivisor ( Screen.height , Screen.width );
		
		//ここから幅の割合を求める
		float	Ratio_Height = Screen.height / gcd;
		// Worked example: 1080x1920 gives gcd 120 and a reduced 16:9, and 16/9 is about 1.78, at
		// least 1.64, so the flag is true; 768x1024 gives 4:3, about 1.33, so it is false.
		float	Ratio_Width = Screen.width / gcd;

		// 倍率
		AdsIconDisplaySizeViewFlg = Ratio_Height / Ratio_Width >= 1.64f ? true : false;
	}

	//=============
	// ユークリッド法により最大公約数を求める
	//=============
	private float GreatestCommonDivisor (float DataA ,float DataB)
	{
		// Euclid on floats: the larger value is swapped into temp_DataA, then remainders repeat
		// until one is zero; for 1920 and 1080 the remainders are 840, 240, 120 and 0, so 120 is
		// returned.
		float	temp_DataA = DataA;
		float	temp_DataB = DataB;
		
		if( temp_DataA < temp_DataB )
		{
			float temp_Data = temp_DataA;
			temp_DataA = temp_DataB;
			temp_DataB = temp_Data;
		}
		
		float	temp_Result;
		
		while ( (temp_Result = temp_DataA % temp_DataB) != 0 ) {
			temp_DataA = temp_DataB;
			temp_DataB = temp_Result;
		}

		return temp_DataB;
	}
}
