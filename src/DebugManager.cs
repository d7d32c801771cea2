/*
 * Debug panel actions: toggle the panel, unlock or reset every map level's saved progress, open an
 * ad dialog and add currency.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour
{
	[SerializeField]
	private GameObject	goDebugView = null;

	private bool	WindowOpenFlg;

	void Awake ()
	{
		WindowOpenFlg = false;
		this.goDebugView.SetActive(false);
	}

	//============
	// 全面解放
	//============
	public void Debug_StageALLOpen ()
	{
		if (null != LevelsMap._instance) {
			// Levels are 1-based, so the loop runs from 1 up to and including the map level count;
			// with no LevelsMap only the scene reload runs.
			for (int i = 1; LevelsMap._instance.GetMapLevels().Count >= i; i++) {
				SingletonMB<PrefsManager>.Instance.Save_LevelStarsCount (i, 3);
				SingletonMB<PrefsManager>.Instance.Save_StageComplete (i, 1);
			}
		}

		SingletonMB<SceneLoadManager>.Instance.ReloadScene ();
	}

	public void Debug_StageALLReset ()
	{
		if (null != LevelsMap._instance) {
			for (int i = 1; LevelsMap._instance.GetMapLevels().Count >= i; i++) {
				SingletonMB<PrefsManager>.Instance.Save_LevelStarsCount (i, 0);
				SingletonMB<PrefsManager>.Instance.Save_StageComplete (i, 0);
				SingletonMB<PrefsManager>.Instance.Save_StageRock (i, 0);
				SingletonMB<PrefsManager>.Instance.Save_LevelHiScore (i, 0);
			}
		}
		
		// Reset also sets the stage level back to 1, even without a map, before reloading.
		SingletonMB<PrefsManager>.Instance.Save_StageLevel (1);
		SingletonMB<SceneLoadManager>.Instance.ReloadScene ();
	}

	//======================
	// 動画広告素材確認ダイアログを表示
	//======================
	public void Open_Dialog_AdsMovie ()
	{
		SingletonMB<Dialog_Manager>.Instance.OpenDialog ("Dialog_AdsMovie", true);
	}
	
	//====================
	// ゲーム内通貨を増幅
	//====================
	public void Debug_AddGameCoin () {
		SingletonMB<AudioManager>.Instance._Play ("SE_dia");

		SingletonMB<ItemManager>.Instance.GemsCoin_Add (9000, true);
	}

	public void WindowClose () {
		// This toggles, so it both opens and closes the panel; Awake starts the panel hidden.
		WindowOpenFlg = !WindowOpenFlg;

		this.goDebugView.SetActive (WindowOpenFlg);
	}
}
